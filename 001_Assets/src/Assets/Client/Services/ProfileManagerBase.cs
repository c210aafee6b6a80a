using System;
using Promises;
using UnityEngine;

/// <summary>
/// The profile screen's base (the online profile screen derives from it): the id of the own profile and the profile
/// pictures (ProfilePicsRepo's stand-in textures).
/// </summary>
public class ProfileManagerBase : zfMonoBehaviourSingleton<ProfileManagerBase>
{
    public Guid myID;

    protected override void Awake()
    {
        base.Awake();
        myID = LocalAccount.Id;
    }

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
