/*
 * Runs the panel that lists the game's round scrolls. Init hides the other panels, freezes camera
 * touch, respawns one RoundScrollGO per scroll into scrollDict keyed by scroll id, and slides the
 * panel in. The moving and shown flags guard toggling while a transition runs. onclickAction is
 * the pick callback handed to unowned scrolls, and it stays set across re-inits until Hide clears
 * it. confirmAction, set by ShowConfirm, is a single-use callback behind the confirm button.
 */
using garvoVo.Logic.RENRATRO.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using garvoVo.Logic.RENRATRO.Model.Actions;
using Promises;

public class RoundScrollsManager : zfMonoBehaviourSingleton<RoundScrollsManager>
{
    [SerializeField]
    private Transform scrollsContainer;
    [SerializeField]
    private Button confirmButton;
    [SerializeField]
    private Text descriptionText;

    private Dictionary<int, RoundScrollGO> scrollDict;
    private bool shown = false;
    private bool moving = false;
    private Action<int> onclickAction;

    private Action confirmAction;

    public void Init(Game game, Action<int> onclickAction, string descriptionText, bool overwriteaction, int selectedindex)
    {
        TutorialScreenManager.Instance.DisableAnims();

        CultsManager.Instance.Hide();
        MiraclesManager.Instance.Hide();
        ExchangesManager.Instance.Hide();
        CitiesManager.Instance.Hide();
        RoundBonusManager.Instance.Hide();
        ScoresManager.Instance.Hide();
        PowerActionsManager.Instance.Hide();

        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = false;
        this.descriptionText.text = descriptionText;

        moving = true;
        if (scrollDict == null)
        {
            scrollDict = new Dictionary<int, RoundScrollGO>();
        }

        Clear();
        // When a later call passes a null action, as RoundScrollClicked does, a pending pick
        // action is kept unless overwriteaction is true.
        if(this.onclickAction == null || overwriteaction)
        {
            this.onclickAction = onclickAction;
        }


        foreach (var scroll in game.RoundScrolls)
        {
            var roundscroll = TrashMan.spawn(PrefabHolder.Instance.GetRoundScroll(scroll.Type), Vector3.zero, default(Quaternion));
            FactionType currentOwner = FactionType.None;
            if(scroll.CurrentOwner != Guid.Empty)
            {
                currentOwner = game.Players[scroll.CurrentOwner].Faction;
            }

            var roundscrollgo = roundscroll.GetComponent<RoundScrollGO>();
            // A scroll counts as blocked when its first action is exhausted; a scroll without
            // actions is never blocked.
            var blocked = scroll.Actions.Count > 0 ? scroll.Actions[0].Exhausted : false;

            // Only the scroll whose id equals selectedindex animates, so -1 selects none.
            roundscrollgo.Init(currentOwner, scroll.BonusCoins, this.onclickAction, ScrollClickedInfo, scroll.Id, scroll.Id == selectedindex, blocked);
            scrollDict[scroll.Id] = roundscrollgo;

            roundscroll.transform.SetParent(scrollsContainer);
            roundscroll.transform.localPosition = Vector3.zero;
            roundscroll.transform.localScale = Vector3.one;

            // The confirm button is usable only while a confirm action is stored, which is why
            // ShowConfirm stores it before calling Init.
            confirmButton.interactable = confirmAction != null;
        }

        GetComponent<zfUGUITweener>().StartTransition("Enter", () =>
        {
            moving = false;
            shown = true;
        });
    }

    public void RoundScrollClicked()
    {
        // Toggles are ignored while messages are queued, during the tutorial, or while a
        // transition is running.
        if (!MessageManager.Instance.AreQueuesEmpty())
            return;

        if (MainGameScreenManager.Instance.InTutorial)
            return;

        if (moving)
            return;

        if (!shown)
        {
            Init(GameHolderNew.Instance.GetCurrentGameData().Data, null, string.Empty, false, -1);
        }
        else
        {
            Hide(false);
        }
    }

    public void ScrollClickedInfo(int index)
    {
        // Choosing info on a scroll drops any pending confirm action. The scroll id is also used
        // as the scroll's position in RoundScrolls.
        confirmAction = null;
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;
        Init(GameHolderNew.Instance.GetCurrentGameData().Data, onclickAction,
             I2.Loc.ScriptLocalization.Get("RoundScrollDescription" + game.RoundScrolls[index].Type), false, index);
    }

    public void Hide(bool removeactions)
    {
        // During play, outside the tutorial, with a pick action pending, this clears the action
        // and calls RevertToLastStadium instead of sliding the panel out here.
        if (!MainGameScreenManager.Instance.InTutorial && onclickAction != null && GameHolderNew.Instance.GetCurrentGameData().Data.GamePhase == GamePhases.PlayGame)
        {
            onclickAction = null;
            MainGameScreenManager.Instance.RevertToLastStadium();
            return;
        }

        moving = true;
        Camera.main.GetComponent<BitBenderGames.MobileTouchCamera>().enabled = true;
        // A pick opened while the window moves out keeps its action.
        Action<int> hidden = onclickAction;
        GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            if (removeactions && onclickAction == hidden)
            {
                onclickAction = null;
            }
            moving = false;
            shown = false;
            confirmAction = null;
        });
    }

    public void BlockerClicked()
    {
        if (MainGameScreenManager.Instance.InTutorial)
            return;

        Hide(false);
    }

    private void Clear()
    {
        scrollDict.Clear();
        // Children are collected first so that despawning does not run while the container is
        // being enumerated.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in scrollsContainer)
        {
            children.Add(child.gameObject);
        }
        foreach (var child in children)
        {
            TrashMan.despawn(child);
        }
    }

    public void ShowConfirm(int selectedScrollId, Action confirmAction, FactionType faction)
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;
        this.confirmAction = confirmAction;
        Init(GameHolderNew.Instance.GetCurrentGameData().Data, onclickAction, 
             I2.Loc.ScriptLocalization.Get("RoundScrollDescription" + game.RoundScrolls[selectedScrollId].Type), false, selectedScrollId);

        // The chosen tile is re-initialised with the given faction, animating and unblocked, and
        // with no info callback. With a faction other than None, clicks on this tile therefore do
        // nothing.
        scrollDict[selectedScrollId].Init(faction, game.RoundScrolls[selectedScrollId].BonusCoins, onclickAction, null, selectedScrollId, true, false);
    }

    public void ConfirmClicked()
    {
        if (confirmAction == null)
            return;

        // The action is cleared after it runs, so a second click does nothing until ShowConfirm
        // sets another.
        confirmButton.interactable = false;
        confirmAction();
        confirmAction = null;
    }

    public Promise HighlightScroll(int scrollIndex)
    {
        return scrollDict[scrollIndex].Highlight();
    }

    public Promise HighlightCoins(List<int> scrollIndexes)
    {
        var game = GameHolderNew.Instance.GetCurrentGameData().Data;
        // The list must hold at least one id. Each tile loses its owner, click actions, animation
        // and blocked marker before its coin pulses. The pulses run together, but only the first
        // id's promise is returned: with [2, 5], scroll 5 pulses unawaited and scroll 2's pulse is
        // returned.
        for (int i = 1; i < scrollIndexes.Count; i++)
        {
            scrollDict[scrollIndexes[i]].Init(FactionType.None, game.RoundScrolls[scrollIndexes[i]].BonusCoins,
                                              null, null, scrollIndexes[i], false, false);
            scrollDict[scrollIndexes[i]].HighlightCoin();
        }

        scrollDict[scrollIndexes[0]].Init(FactionType.None, game.RoundScrolls[scrollIndexes[0]].BonusCoins,
                                              null, null, scrollIndexes[0], false, false);
        return scrollDict[scrollIndexes[0]].HighlightCoin();
    }
}
