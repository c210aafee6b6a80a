using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Controller;

public class ConfirmViewManager : zfMonoBehaviourSingleton<ConfirmViewManager>
{
    private System.Action confirmClickedAction;
    private System.Action rejectClickedAction;
    [SerializeField]
    private Text DescriptionText;
    [SerializeField]
    private Text ConfirmationText;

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
		if(MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 213){
			TutorialScreenManager._.Hide ();
		}

        this.confirmClickedAction = confirmAction;
        this.rejectClickedAction = rejectAction;

        this.DescriptionText.text = localizeddescriptiontext;
        this.ConfirmationText.text = localizedconfirmationtext;

        var game = GameManager._.GetCurrentGameData().Data;
        var player = game.Players[game.CurrentPlayer];

        //current stats
        magicValue3a[0].text = player.Ressources[(int)RessourceType.Level3Magic].ToString();
        priestValue[0].text = player.Ressources[(int)RessourceType.Priest].ToString();
        workerValue[0].text = player.Ressources[(int)RessourceType.Worker].ToString();
        goldValue[0].text = player.Ressources[(int)RessourceType.Gold].ToString();

        //current income
        var incomeActions = new List<EarnRessourceAction>();

        incomeActions.Add(player.HouseIncomeActions[player.Ressources[(int)RessourceType.House]]);
        incomeActions.Add(player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouse]]);
        incomeActions.Add(player.TempleIncomeActions[player.Ressources[(int)RessourceType.Temple]]);
        incomeActions.Add(player.CastleIncomeActions[player.Ressources[(int)RessourceType.Castle]]);
        incomeActions.Add(player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.Sanctuary]]);
        incomeActions.AddRange (player.AdditionalIncomeActions);

        var income = ActionController.MergeIncomeActions(game, player, incomeActions, IncomeSource.BeginMove);

        if (income.RessourceDict.ContainsKey(RessourceType.Level1Magic))
        {
            magicIncomeValue[0].text = income.RessourceDict[RessourceType.Level1Magic].ToString();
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
        if (income.RessourceDict.ContainsKey(RessourceType.Gold))
        {
            goldIncomeValue[0].text = income.RessourceDict[RessourceType.Gold].ToString();
        }
        else
        {
            goldIncomeValue[0].text = "0";
        }
    }

    public void ConfirmClicked()
    {
		if (MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep != 113 && MainGameScreenManager._.TutorialStep != 116 && MainGameScreenManager._.TutorialStep != 213) {
			return;
		}
        if(MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 113){
            MainGameScreenManager._.AdvanceTutorial();
        }

		TutorialScreenManager._.Hide ();
		this.confirmClickedAction();
    }

    public void RejectClicked()
    {
        if (MainGameScreenManager._.InTutorial)
        {
            return;
        }
        this.rejectClickedAction();
    }
}
