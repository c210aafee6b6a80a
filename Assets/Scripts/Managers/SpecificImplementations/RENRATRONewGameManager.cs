/*
 * New-game setup screen that stores the chosen map and rule options in PlayerPrefs and builds the
 * player list for custom online games. The toggle and dropdown handlers play a click and write the
 * keys Map, FireIce, Expansion and MapScore. InitToggles reads those keys back to set the
 * controls, so the screen shows the last choice. InitCustomGame logs in, loads the player's own
 * profile and friends, places the player in the first drop slot, and fills the container with
 * eligible friends plus an AI entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets._GarvoVoLibs.Net;
using Assets.Scripts.Managers;
using Assets.Scripts.RENRATROControls;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.Profile;
using Promises;
using Assets._GarvoVoLibs;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Social;
using Assets.Scripts.RENRATROScreens;
using garvoVo.Logic.RENRATRO.Model;

public class RENRATRONewGameManager : NewGameManager
{
	public Toggle BasicToggle;

    public Toggle LoonLakesToggle;
    public GameObject FireIceElement;
    public Toggle FireIceToggle;
    public Toggle ExpansionToggle;
    public Toggle MapScoreToggle;
    public Dropdown MapDropdown;

	/// <summary>
	/// Stores 1 or 0 under FireIce; InitToggles reads a missing key as 0, so the option starts off.
	/// </summary>
	public void ToggleFireIce(bool value)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		if (value)
        {
			PlayerPrefs.SetInt("FireIce", 1);
		}
		else
        {
            PlayerPrefs.SetInt("FireIce", 0);
        }
	}

    /// <summary>
    /// Only the switched-on state writes the map. Switching off leaves Map as it is, so whichever
    /// toggle is turned on next decides the stored value.
    /// </summary>
    public void ToggleLoonLakes(bool value)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		if (value)
        {
            PlayerPrefs.SetString("Map", "LoonLakes");
		}
	}

    public void ToggleBasic(bool value)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		if (value)
		{
			PlayerPrefs.SetString("Map", "Map1");
		}
	}

    /// <summary>
    /// Maps the dropdown index to a map name: 0 is Map1, 1 is LoonLakes, 2 is FireIce1, 3 is
    /// FireIce2. Any other index leaves the stored map unchanged. InitToggles uses the reverse
    /// mapping, so both must change together.
    /// </summary>
    public void SetMapOption(int index)
    {
        switch(index)
        {
            case 0:
                PlayerPrefs.SetString("Map", "Map1");
                break;
            case 1:
                PlayerPrefs.SetString("Map", "LoonLakes");
                break;
            case 2:
                PlayerPrefs.SetString("Map", "FireIce1");
                break;
            case 3:
                PlayerPrefs.SetString("Map", "FireIce2");
                break;
        }
    }
    /// <summary>
    /// Runs the base setup first, then shows the fire and ice option and syncs the controls with
    /// the stored preferences.
    /// </summary>
    public override void InitLocalGame()
    {
        base.InitLocalGame();

        FireIceElement.SetActive(true);

		InitToggles();
    }

    public override void InitCustomGame()
    {
        Clear();

		// Shuffle is restored from PlayerPrefs with a default of off, and the mode is set to
		// online before any network call starts.
		SuffleToggle.isOn = 1 == PlayerPrefs.GetInt("Shuffle", 0);
        mode = GameManagerMode.Online;

        // Chained asynchronous steps run in order: identity login, LPManager login, the player's
        // own profile, then the friend list for that profile's id. The player cards are built only
        // when all four succeed.
        zfMonoBehaviourSingleton<garvoVoIdentityManager>.Instance
            .RegisterOrLogin().Done(delegate ()
            {
                zfMonoBehaviourSingleton<LPManager>.Instance.Login().Done(delegate (string s)
                {
                    zfMonoBehaviourSingleton<ProfileRepo>.Instance.MyProfile.Done(delegate (garvoVoAccountInfo info)
                    {
                        Net.Net.Social.Friends(new GuidSignal(info.garvoVoId)).Done(delegate (FriendInfosSignal signal)
                        {
                            //master
                            GameObject gameObject = UnityEngine.Object.Instantiate(MenuPlayerDragPrefab);
                            // The player's own card is created with the first Init flag set to
                            // true and placed in drop slot 0. The slot's handler gets its content
                            // before CheckContent runs, and SetPlayer registers the card as player
                            // 0.
                            gameObject.GetComponent<MenuPlayer>().Init(true, false, 0, info.DisplayName, new FriendInfo
                            {
                                garvoVoAccountID = info.garvoVoId,
                                DisplayName = info.DisplayName
                            }, info.ProfilePicUrl);
                            gameObject.transform.SetParent(DropHandlers[0].transform);
                            DropHandlers[0].GetComponent<PlayerDropHandler>().Content = gameObject;
                            DropHandlers[0].GetComponent<PlayerDropHandler>().CheckContent();

                            SetPlayer(gameObject.GetComponent<MenuPlayer>(), 0);

                            // Position, scale and rotation are reset after reparenting so the card
                            // sits at the slot's origin.
                            gameObject.transform.localPosition = Vector3.zero;
                            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            gameObject.transform.localRotation = Quaternion.identity;

                            // The drag direction is set on whichever drag handler the prefab
                            // carries, checking PlayerDragHandler first.
                            if (gameObject.GetComponent<PlayerDragHandler>() != null)
                                gameObject.GetComponent<PlayerDragHandler>().DragTriggerDir = DragTriggerDir.Horizontal;
                            else
                                gameObject.GetComponent<PlayerCopyDragHandler>().DragTriggerDir = DragTriggerDir.Horizontal;

                            // The player info panel is hidden as soon as the friend list is
                            // non-empty, even if no friend passes the filters below.
                            if (signal.Friends.Count > 0)
                                this.PlayerInfo.gameObject.SetActive(false);

                            // A friend is listed only when their games include this game's prefix
                            // and both sides have accepted the friendship. Each listed card calls
                            // PlayerClicked when clicked.
                            IEnumerable<FriendInfo> friendsWithGame = signal.Friends.Where(friendInfo => friendInfo.GamesInfo.Games.Contains(zfMonoBehaviourSingleton<garvoVoIdentityManager>.Instance.GamePrefix));
                            foreach (FriendInfo friendInfo in friendsWithGame)
                            {
                                if (!(friendInfo.AcceptedOther && friendInfo.AcceptedSelf))
                                    continue;

                                GameObject gameObjectInstance = UnityEngine.Object.Instantiate(MenuPlayerDragPrefab);
                                gameObjectInstance.GetComponent<MenuPlayer>().Init(false, false, 0, friendInfo.DisplayName, friendInfo, friendInfo.ProfilePicUrl);
                                gameObjectInstance.transform.SetParent(PlayerContainer);

                                gameObjectInstance.transform.localPosition = Vector3.zero;
                                gameObjectInstance.transform.localScale = new Vector3(1f, 1f, 1f);
                                gameObjectInstance.transform.localRotation = Quaternion.identity;

                                gameObjectInstance.GetComponent<Button>().onClick.AddListener(delegate ()
                                {
                                    PlayerClicked(gameObjectInstance);
                                });
                            }

                            //last place players
                            if (signal.Friends.Count > 0)
                            {
                                // The AI entry uses the copy-drag prefab and is added only when
                                // the friend list is non-empty.
                                GameObject newAIPlayer = UnityEngine.Object.Instantiate(MenuPlayerCopyDragPrefab);
                                newAIPlayer.GetComponent<MenuPlayer>().Init(false, true, 0, "AI", new FriendInfo()
                                {
                                    DisplayName = "AI",
                                    IsAI = true,
                                    ProfilePicUrl = "AI_2",

                                }, "AI_2");
                                newAIPlayer.transform.SetParent(PlayerContainer);
                                newAIPlayer.transform.localPosition = Vector3.zero;
                                newAIPlayer.transform.localScale = new Vector3(1f, 1f, 1f);
                                newAIPlayer.transform.localRotation = Quaternion.identity;

                                newAIPlayer.GetComponent<Button>().onClick.AddListener(delegate ()
                                {
                                    PlayerClicked(newAIPlayer);
                                });
                            }
                        });
                    });
                });
            });
        // These run at once, before the asynchronous chain above finishes, so the controls are set
        // even if a login step fails.
        InitToggles();
        FireIceElement.SetActive(true);
	}

	/// <summary>
	/// Sets the map toggles and dropdown from the stored Map value, which defaults to Map1.
	/// Expansion and MapScore default to on and FireIce to off. For FireIce1 or FireIce2, both map
	/// toggles end up off and the dropdown shows 2 or 3. An unknown map name leaves the dropdown
	/// value untouched.
	/// </summary>
	private void InitToggles()
	{
        string mapoption = PlayerPrefs.GetString("Map", "Map1");
		BasicToggle.isOn = mapoption == "Map1";
		LoonLakesToggle.isOn = mapoption == "LoonLakes";
		ExpansionToggle.isOn = 1 == PlayerPrefs.GetInt("Expansion", 1);
		MapScoreToggle.isOn = 1 == PlayerPrefs.GetInt("MapScore", 1);
		FireIceToggle.isOn = 1 == PlayerPrefs.GetInt("FireIce", 0);

        switch(mapoption)
        {
            case "Map1":
                MapDropdown.value = 0;
                break;
            case "LoonLakes":
                MapDropdown.value = 1;
                break;
            case "FireIce1":
                MapDropdown.value = 2;
                break;
            case "FireIce2":
                MapDropdown.value = 3;
                break;
        }

	}

	/// <summary>
	/// Stored as 1 or 0 under Expansion; InitToggles reads a missing key as 1.
	/// </summary>
	public void ToggleExpansion(bool value)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		if (value)
		{
			PlayerPrefs.SetInt("Expansion", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Expansion", 0);
		}
	}

	/// <summary>
	/// Stored as 1 or 0 under MapScore; a missing key is read as 1, so map scores start on.
	/// </summary>
	public void ToggleMapScore(bool value)
	{
		MonoBehaviourSingleton<SoundManager>.Instance.Play("Click");
		if (value)
		{
			PlayerPrefs.SetInt("MapScore", 1);
		}
		else
		{
			PlayerPrefs.SetInt("MapScore", 0);
		}
	}
}
