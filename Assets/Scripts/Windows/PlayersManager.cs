/*
 * Shows the player overview window, either as a read-only panel with a close button or, during
 * faction choice, with a grid of faction buttons. Init loads the per-game note and fills the
 * player panels from the current game. When a faction must be chosen, it also filters the faction
 * buttons by reserved terrain colors. FactionClicked builds a throwaway player with the clicked
 * faction for the race preview, and SelectedFaction or RejectedFaction then ends that preview.
 * Hide closes the window and can write the note back to disk. Start must build the faction lookup
 * before Init filters it, and Init must store the player id before SelectedFaction sends it.
 */
using I2.Loc;
using System.Collections.Generic;
using BitBenderGames;
using UnityEngine;
using UnityEngine.UI;
using Assets._GarvoVoLibs.Net;
using System;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Controller.FactionCreators;
using garvoVo.Logic.RENRATRO.Model.Map;
using System.IO;
using Debug = Assets._GarvoVoLibs.Db;

public class PlayersManager : zfMonoBehaviourSingleton<PlayersManager>
{
    [SerializeField]
    private PlayerDataHolder[] playerDataHolders;
    [SerializeField]
    private FactionButton[] factionButtons;
    [SerializeField]
    private GameObject factionSelection;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject closeBackground;
    [SerializeField]
    private GameObject visibilityButton;
    public InputField InputField;
    /// <summary>
    /// Maps each faction to the button object whose visibility Init toggles. If two buttons share a
    /// FactionType, the later one in factionButtons wins.
    /// </summary>
    Dictionary<FactionType, GameObject> factionDictionary = new Dictionary<FactionType, GameObject>();
    /// <summary>
    /// True while the window is on screen. ToggleVisibility flips it between its "Out" and "Enter"
    /// transitions, and Hide clears it.
    /// </summary>
    public bool Shown;
    public zfCanvasGroupTweener MapCover;

    /// <summary>
    /// Set by FactionClicked and read by SelectedFaction and RejectedFaction to stop that faction's
    /// sound and to send the choice.
    /// </summary>
    private FactionType selectedFaction;
    /// <summary>
    /// The player whose faction is being chosen, stored by Init and sent with the request in
    /// SelectedFaction.
    /// </summary>
    private Guid playerId;

    /// <summary>
    /// Builds the lookup once. Init depends on it, so Init must not run before Start.
    /// </summary>
    void Start()
    {
        foreach (FactionButton factionButton in factionButtons)
        {
            factionDictionary[factionButton.FactionType] = factionButton.Object;
        }
    }

    /// <summary>
    /// Opens the window. With factionChoice true it shows the faction grid and the visibility
    /// toggle but hides the close button and background, so the window cannot be dismissed until a
    /// faction is chosen. With factionChoice false only the close controls appear. Touch camera
    /// control is switched off until Hide turns it back on.
    /// </summary>
    public void Init(bool factionChoice, Guid id)
    {
        // Loads the note before anything is shown, so the input field never displays text left
        // over from another game.
        ReadNotes();
        visibilityButton.SetActive(factionChoice);
        if (factionChoice)
        {
            visibilityButton.GetComponent<zfUGUITweener>().StartTransition("Enter");
        }
        Shown = true;
        zfMonoBehaviourSingleton<LeftSideTerraformManager>._.Exit();
        zfMonoBehaviourSingleton<RightSideRoundOverviewManager>._.Exit();
        closeButton.SetActive(!factionChoice);
        closeBackground.SetActive(!factionChoice);
        Camera.main.GetComponent<MobileTouchCamera>().enabled = false;
        playerId = id;
        var game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
        // Fills one panel per player in PlayerGuidsSorted order and hides the surplus panels. For
        // example, with 5 panels and 3 players, panels 0–2 are shown and panels 3–4 are hidden.
        for (int i = 0; i < playerDataHolders.Length; i++)
        {
            if (i < game.Players.Count)
            {
                playerDataHolders[i].gameObject.SetActive(true);
                playerDataHolders[i].Init(game.Players[game.PlayerGuidsSorted[i]], !factionChoice);
            }
            else
            {
                playerDataHolders[i].gameObject.SetActive(false);
            }
        }
        factionSelection.SetActive(factionChoice);
        // Each terrain color belongs to a pair of factions. Both buttons of a pair are hidden once
        // that color is in ReservedColors. The Ice, Colorless and Volcano pairs are also hidden
        // whenever FireAndIce is off. Factions with no case here keep whatever active state they
        // already had.
        if (factionChoice)
        {
            foreach (var pair in factionDictionary)
            {
                switch (pair.Key)
                {
                    case(FactionType.ChaosMagicians):
                    case (FactionType.Giants):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Wasteland));
                        break;
                    case(FactionType.Witches):
                    case (FactionType.Auren):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Forest));
                        break;
                    case (FactionType.Fakirs):
                    case (FactionType.Nomads):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Desert));
                        break;
                    case (FactionType.Cultists):
                    case (FactionType.Halflings):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Fields));
                        break;
                    case (FactionType.Mermaids):
                    case (FactionType.Swarmlings):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Lake));
                        break;
                    case (FactionType.Yetis):
                    case (FactionType.IceMaidens):
                        if(game.FireAndIce)
                            pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Ice));
                        else
                            pair.Value.SetActive(false);
                        break;
                    case (FactionType.Shapeshifters):
                    case (FactionType.Riverwalkers):
                        if (game.FireAndIce)
                            pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Colorless));
                        else
                            pair.Value.SetActive(false);
                        break;
                    case (FactionType.Acolytes):
                    case (FactionType.Dragonlords):
                        if (game.FireAndIce)
                            pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Volcano));
                        else
                            pair.Value.SetActive(false);
                        break;
                    case (FactionType.Alchemists):
                    case (FactionType.Darklings):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Swamp));
                        break;
                    case (FactionType.Engineers):
                    case (FactionType.Dwarves):
                        pair.Value.SetActive(!game.ReservedColors.Contains(FieldColor.Mountain));
                        break;
                }
            }
        }
        GetComponent<zfUGUITweener>().StartTransition("Enter");
        // Random idle animators run only while the window is open; Hide switches them off again.
        foreach(var randomAnimator in GetComponentsInChildren<RandomAnimator>())
        {
            randomAnimator.Animator.enabled = true;
        }
    }

    /// <summary>
    /// Previews a faction by name. Enum.Parse throws if the string names no FactionType member. In
    /// the tutorial, every click is ignored except Witches at step 104, and that click advances the
    /// tutorial.
    /// </summary>
    public void FactionClicked(string faction)
    {
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            if (zfMonoBehaviourSingleton<MainGameScreenManager>._.TutorialStep != 104 || faction != "Witches")
            {
                return;
            }
        }
        if (zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            zfMonoBehaviourSingleton<MainGameScreenManager>._.AdvanceTutorial();
        }
        // The preview uses a throwaway player with an empty id. It is handed only to
        // RaceViewManager and never added to the game.
        var player = PlayerController.CreatePlayer("dummy", Guid.Empty, false);
        selectedFaction = (FactionType)Enum.Parse(typeof(FactionType), faction);
        switch (selectedFaction)
        {
            case FactionType.Giants:
                GiantsCreator.Create(player, false);
                break;
            case FactionType.ChaosMagicians:
                ChaosMagiciansCreator.Create(player, false);
                break;
            case FactionType.Witches:
                WitchesCreator.Create(player, false);
                break;
            case FactionType.Auren:
                AurenCreator.Create(player, false);
                break;
            case FactionType.Nomads:
                NomadsCreator.Create(player, false);
                break;
            case FactionType.Fakirs:
                FakirsCreator.Create(player, false);
                break;
            case FactionType.Halflings:
                HalflingsCreator.Create(player, false);
                break;
            case FactionType.Cultists:
                CultistsCreator.Create(player, false);
                break;
            case FactionType.Swarmlings:
                SwarmlingsCreator.Create(player, false);
                break;
            case FactionType.Mermaids:
                MermaidsCreator.Create(player, false);
                break;
            case FactionType.IceMaidens:
                IceMaidensCreator.Create(player, false);
                break;
            case FactionType.Yetis:
                YetisCreator.Create(player, false);
                break;
            case FactionType.Shapeshifters:
                ShapeshiftersCreator.Create(player, false);
                break;
            case FactionType.Riverwalkers:
                RiverwalkersCreator.Create(player, false);
                // For Riverwalkers, the preview player's PriestsOwned is set to 1 when the game
                // has no NetworkGameInfos or when their Version is above 39. Otherwise the value
                // the creator left stays in place.
                if (zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.NetworkGameInfos == null || zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data.NetworkGameInfos.Version > 39)
                {
                    player.Ressources[(int)RessourceType.PriestsOwned] = 1;
                }
                break;
            case FactionType.Dragonlords:
                DragonlordsCreator.Create(player, false);
                break;
            case FactionType.Acolytes:
                AcolytesCreator.Create(player, false);
                break;
            case FactionType.Darklings:
                DarklingsCreator.Create(player, false);
                break;
            case FactionType.Alchemists:
                AlchemistsCreator.Create(player, false);
                break;
            case FactionType.Dwarves:
                DwarvesCreator.Create(player, false);
                break;
            case FactionType.Engineers:
                EngineersCreator.Create(player, false);
                break;
        }
        zfMonoBehaviourSingleton<RaceViewManager>._.Init(player, true, true);
        zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("EnterPlayerScreenRaceView1");
    }

    /// <summary>
    /// Confirms the previewed faction. The sound key is the enum name plus "_Full", for example
    /// "Witches_Full". Hide(false) closes the window without saving the note.
    /// </summary>
    public void SelectedFaction()
    {
        zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("ExitAllPlayerScreens");
        MonoBehaviourSingleton<SoundManager>.Instance.Stop(selectedFaction + "_Full");
        zfMonoBehaviourSingleton<MessageManager>._.RequestCompleteChooseFaction(selectedFaction, playerId);
        Hide(false);
        // In the tutorial, the player at PlayerOrder[1] is also given Engineers right after the
        // local choice is sent.
        if(zfMonoBehaviourSingleton<MainGameScreenManager>._.InTutorial)
        {
            Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
            zfMonoBehaviourSingleton<MessageManager>._.RequestCompleteChooseFaction(FactionType.Engineers, game.PlayerOrder[1]);
        }
    }

    /// <summary>
    /// Leaves the preview without choosing. The faction grid stays open, so another faction can be
    /// clicked.
    /// </summary>
    public void RejectedFaction()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.Stop(selectedFaction + "_Full");
        zfMonoBehaviourSingleton<zfTransitionQueueManager>._.Play("ExitAllPlayerScreens");
    }

    /// <summary>
    /// Reverses what Init set: the side panels, touch camera and idle animators. The note is
    /// written only when save is true.
    /// </summary>
    public void Hide(bool save)
    {
        Shown = false;
        zfMonoBehaviourSingleton<LeftSideTerraformManager>._.Hide();
        zfMonoBehaviourSingleton<RightSideRoundOverviewManager>._.Hide();
        GetComponent<zfUGUITweener>().StartTransition("Exit");
        Camera.main.GetComponent<MobileTouchCamera>().enabled = true;
        foreach (var randomAnimator in GetComponentsInChildren<RandomAnimator>())
        {
            randomAnimator.Animator.enabled = false;
        }
        if (save)
            SaveLocalNotes();
    }

    /// <summary>
    /// Slides the window and its toggle button out or back in without closing it. Camera control
    /// and animators are left as they are.
    /// </summary>
    public void ToggleVisibility()
    {
        if (Shown)
        {
            GetComponent<zfUGUITweener>().StartTransition("Out");
            visibilityButton.GetComponent<zfUGUITweener>().StartTransition("Out");
            Shown = false;
        }
        else
        {
            GetComponent<zfUGUITweener>().StartTransition("Enter");
            visibilityButton.GetComponent<zfUGUITweener>().StartTransition("Enter");
            Shown = true;
        }
    }

    /// <summary>
    /// Writes the input text as a JSON string to "/notes/&lt;current game guid&gt;.note" and
    /// creates the folder first. Any exception is logged, not rethrown, so the window still closes.
    /// </summary>
    public void SaveLocalNotes()
    {
        try
        {
            var json = JsonHelper.Serialize(InputField.text);

            string filePath = "/notes";
            UnifiedIO.Directory.Create(filePath);

            UnifiedIO.File.WriteText(filePath + "/" + zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.CurrentGameGuid + ".note", json);
        }
        catch (Exception e)
        {
            Debug.LogException("Saving failed: ", e);
        }
    }

    /// <summary>
    /// Reads the note that SaveLocalNotes wrote for the current game. The field is cleared when no
    /// file exists.
    /// </summary>
    void ReadNotes()
    {
        if (!UnifiedIO.File.Exists("/notes/" + zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.CurrentGameGuid + ".note"))
        {
            InputField.text = string.Empty;
            return;
        }
        var file = UnifiedIO.File.ReadText("/notes/" + zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.CurrentGameGuid + ".note");
        InputField.text = JsonHelper.Deserialize<string>(file);
    }
}
