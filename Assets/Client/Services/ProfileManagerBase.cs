using System;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The profile screen's base (the online profile screen derives from it): the id of the own profile, the profile
/// pictures (ProfilePicsRepo's stand-in textures), and the screen with the account's statistics, which the game's
/// subclass loads.
/// </summary>
public abstract class ProfileManagerBase : zfMonoBehaviourSingleton<ProfileManagerBase>
{
    public Guid myID;
    public Text NameText;
    public Text GamesPlayedText;
    public Text GamesWonText;
    public Text GamesLostText;
    public Text FriendlyGamesPlayedText;
    public Text FriendlyGamesWonText;
    public Text FriendlyGamesLostText;
    public Text ELOText;

    /// <summary>The account the screen shows.</summary>
    protected Guid ID;

    protected override void Awake()
    {
        base.Awake();
        myID = LocalAccount.Id;
    }

    /// <summary>The main menu's profile button: moves the screen in with the own account's statistics, or out again.</summary>
    public void ProfileClicked()
    {
        bool open = !GetComponent<zfUGUITweener>().Shown;
        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play(open ? "EnterProfile" : "MenuToProfile");
        if (open)
        {
            ID = myID;
            zfMonoBehaviourSingleton<ProfileRepo>.Instance.MyProfile.Done(info => NameText.text = info.DisplayName);
            LoadStatistics();
        }
    }

    protected abstract void LoadStatistics();

    public static Promise<Texture> GetProfileImage(string imageUrl)
    {
        var image = new Deferred<Texture>();
        image.Resolve(ProfilePicsRepo.Picture(imageUrl));
        return image.Promise();
    }
}

/// <summary>Another name some files use for the profile screen: the same scene object.</summary>
public abstract class ProfileManager : ProfileManagerBase
{
}
