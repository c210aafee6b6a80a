/*
 * Fills a confirmation dialog with two texts, the current player's resources and the income they
 * would get per round, and keeps two callbacks for its confirm and reject buttons. Init must run
 * first: it stores the callbacks, which ConfirmClicked and RejectClicked later invoke. While the
 * tutorial is running, both buttons are limited. Confirm only works at certain tutorial steps, and
 * reject does nothing at all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Controller;

public class ConfirmViewManager : zfMonoBehaviourSingleton<ConfirmViewManager>
{
    /// <summary>
    /// Init sets these and the click handlers invoke them with no null check, so Init must run
    /// before either button is clicked.
    /// </summary>
    private System.Action confirmClickedAction;
    private System.Action rejectClickedAction;
    [SerializeField]
    private Text DescriptionText;
    [SerializeField]
    private Text ConfirmationText;

    /// <summary>
    /// Only element 0 of each of these arrays is written here.
    /// </summary>
    [SerializeField]
    private Text[] magicValue3a;
    [SerializeField]
    private Text[] priestValue;
    [SerializeField]
    private Text[] workerValue;
    [SerializeField]
    private Text[] goldValue;

    [SerializeField]
    private Text[] magicIncomeValue;
    [SerializeField]
    private Text[] priestIncomeValue;
    [SerializeField]
    private Text[] workerIncomeValue;
    [SerializeField]
    private Text[] goldIncomeValue;

    public void Init(System.Action confirmAction, System.Action rejectAction, string localizeddescriptiontext, string localizedconfirmationtext)
    {
		// Hides the tutorial overlay only at step 213, which is also one of the steps at which
		// ConfirmClicked still accepts a click.
		if(MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 213){
			TutorialScreenManager._.Hide ();
		}

        this.confirmClickedAction = confirmAction;
        this.rejectClickedAction = rejectAction;

        this.DescriptionText.text = localizeddescriptiontext;
        this.ConfirmationText.text = localizedconfirmationtext;

        // The values come from whichever player is current in the game GameManager holds now.
        var game = GameManager._.GetCurrentGameData().Data;
        var player = game.Players[game.CurrentPlayer];

        //current stats
        magicValue3a[0].text = player.Ressources[(int)RessourceType.ManaRed].ToString();
        priestValue[0].text = player.Ressources[(int)RessourceType.Priest].ToString();
        workerValue[0].text = player.Ressources[(int)RessourceType.Worker].ToString();
        goldValue[0].text = player.Ressources[(int)RessourceType.Coin].ToString();

        //current income
        var incomeActions = new List<EarnRessourceAction>();

        // Each building's income table is indexed by that building's counter resource, so the
        // entry picked matches the number built. For example, a HouseCounter of 3 selects
        // HouseIncomeActions[3]. Additional income actions are added after the five building
        // entries.
        incomeActions.Add(player.HouseIncomeActions[player.Ressources[(int)RessourceType.HouseCounter]]);
        incomeActions.Add(player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouseCounter]]);
        incomeActions.Add(player.TempleIncomeActions[player.Ressources[(int)RessourceType.TempleCounter]]);
        incomeActions.Add(player.CastleIncomeActions[player.Ressources[(int)RessourceType.CastleCounter]]);
        incomeActions.Add(player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.SanctuaryCounter]]);
        incomeActions.AddRange (player.AdditionalIncomeActions);

        // The actions are merged as IncomeSource.Round into one result whose RessourceDict holds a
        // total for each resource type.
        var income = ActionController.MergeIncomeActions(game, player, incomeActions, IncomeSource.Round);

        // A resource type missing from the dictionary is shown as "0" instead of throwing
        // KeyNotFoundException.
        if (income.RessourceDict.ContainsKey(RessourceType.ManaBlack))
        {
            magicIncomeValue[0].text = income.RessourceDict[RessourceType.ManaBlack].ToString();
        }
        else
        {
            magicIncomeValue[0].text = "0";
        }
        if (income.RessourceDict.ContainsKey(RessourceType.Priest))
        {
            priestIncomeValue[0].text = income.RessourceDict[RessourceType.Priest].ToString();
        }
        else
        {
            priestIncomeValue[0].text = "0";
        }
        if (income.RessourceDict.ContainsKey(RessourceType.Worker))
        {
            workerIncomeValue[0].text = income.RessourceDict[RessourceType.Worker].ToString();
        }
        else
        {
            workerIncomeValue[0].text = "0";
        }
        if (income.RessourceDict.ContainsKey(RessourceType.Coin))
        {
            goldIncomeValue[0].text = income.RessourceDict[RessourceType.Coin].ToString();
        }
        else
        {
            goldIncomeValue[0].text = "0";
        }
    }

    public void ConfirmClicked()
    {
		// During the tutorial, a confirm is ignored unless the step is 113, 116 or 213. Outside
		// the tutorial it always goes through.
		if (MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep != 113 && MainGameScreenManager._.TutorialStep != 116 && MainGameScreenManager._.TutorialStep != 213) {
			return;
		}
        // Only step 113 advances the tutorial before the callback runs. At 116 and 213 the
        // callback runs without advancing.
        if(MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 113){
            MainGameScreenManager._.AdvanceTutorial();
        }

		TutorialScreenManager._.Hide ();
		this.confirmClickedAction();
    }

    public void RejectClicked()
    {
        // Rejecting is turned off for the whole tutorial, so the reject callback never runs there.
        if (MainGameScreenManager._.InTutorial)
        {
            return;
        }
        this.rejectClickedAction();
    }
}
