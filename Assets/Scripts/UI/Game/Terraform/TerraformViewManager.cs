/*
 * A Unity singleton screen where the player picks a terrain colour, either to terraform a hex or
 * to choose a faction colour. Each of the three Init entry points stores the player, the hex's
 * current colour, the mode and the action, and fills the buttons and resource readouts.
 * TerraformSelected then reads that stored state to write the cost text, and ConfirmClicked or
 * RejectClicked pass the choice on to the callbacks that Init stored. One Init must therefore run
 * before any selection or confirm. EyeClicked separately tweens a layer in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.RENRATRO.Controller;
using garvoVo.Logic.RENRATRO.Model;
using garvoVo.Logic.RENRATRO.Model.Actions;
using garvoVo.Logic.RENRATRO.Model.Controllers;
using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class TerraformViewManager : zfMonoBehaviourSingleton<TerraformViewManager>
{
    /// <summary>
    /// Reset to None by every Init. It only changes when TerraformSelected runs, which is also the
    /// only place the confirm button is made interactable.
    /// </summary>
    FieldColor selectedColor;
    Action<FieldColor> confirmClickedAction;
    Action rejectClickedAction;
    [SerializeField] Button confirmButton;
    [SerializeField] TerraformButton[] terraformButtons;
    [SerializeField] TerraformButton iceTerraformButton;
    [SerializeField] Text leftText;
    [SerializeField] Text rightText;
    [SerializeField] Text[] magicValue3a;
    [SerializeField] Text[] priestValue;
    [SerializeField] Text[] workerValue;
    [SerializeField] Text[] goldValue;
    [SerializeField] Text[] magicIncomeValue;
    [SerializeField] Text[] priestIncomeValue;
    [SerializeField] Text[] workerIncomeValue;
    [SerializeField] Text[] goldIncomeValue;
    [SerializeField] private GameObject EyeButton;
    [SerializeField] zfUGUITweener LayerTweener;
    /// <summary>
    /// visible and animating are used only by EyeClicked. animating stays true from the start of a
    /// tween until the tween's completion callback clears it.
    /// </summary>
    private bool visible = false;
    private bool animating = false;
    /// <summary>
    /// The hex's colour before terraforming. InitChooseFactionColor sets it to None, which makes
    /// TerraformSelected skip the cost text.
    /// </summary>
    private FieldColor currentcolor;
    /// <summary>
    /// Picks which action type TerraformSelected casts action to. InitChooseFactionColor leaves
    /// this and action untouched, but its None current colour returns before either is read.
    /// </summary>
    private bool terraformtocolormode;
    private RENRATROActionBase action;
    private Player player;

    /// <summary>
    /// Sets up plain terraforming. A colour is offered when the shovels the player can afford cover
    /// the steps from it to the hex's current colour.
    /// </summary>
    public void Init(Player player, FieldColor fieldColor, Action<FieldColor> confirmAction, Action rejectAction, TerraformAction action)
    {
        this.player = player;
        this.currentcolor = fieldColor;
        this.terraformtocolormode = false;
        this.action = action;
        this.rightText.text = String.Empty;
        this.leftText.text = ScriptLocalization.Get("TerraformDescription");
        this.selectedColor = FieldColor.None;
        this.confirmButton.interactable = false;
        this.confirmClickedAction = confirmAction;
        this.rejectClickedAction = rejectAction;

        // Replaces the special Ice, Volcano and Colorless home terrains with the colours the game
        // substitutes for them, so GetSortedColors orders the buttons from an ordinary terrain.
        var homecolor = player.Homefield;
        var game = GameHolder._.GetCurrentGameData().Data;
        if (homecolor == FieldColor.Ice)
        {
            homecolor = game.ColorToIce;
        }
        if (homecolor == FieldColor.Volcano)
        {
            homecolor = game.ColorToVolcano;
        }
        if (homecolor == FieldColor.Colorless)
        {
            homecolor = game.ColorToColorless;
        }
        // The extra ice button exists only for players whose raw home terrain is Ice.
        this.iceTerraformButton.gameObject.SetActive(player.Homefield == FieldColor.Ice);

        var sortedColors = MapController.GetSortedColors(homecolor);

        // Affordable shovels are the free amount plus, outside end of round, what the player can
        // pay. Darklings pay one priest per shovel, and everyone else pays workers at
        // ShovelWorkerCost each, with the division rounding down. For example, FreeAmount 1 plus 7
        // workers at cost 3 gives 1 + 2 = 3 shovels.
        int shovels = action.FreeAmount;

        if(!action.EndOfRound)
        {
            if (player.Faction == FactionType.Darklings)
            {
                shovels += player.Ressources[(int)RessourceType.Priest];
            }
            else
            {
                shovels += player.Ressources[(int)RessourceType.Worker]/player.ShovelWorkerCost;
            }
        }
        

        for (int i = 0; i < this.terraformButtons.Length; i++)
        {
            this.terraformButtons[i].GetComponent<Animator>().SetBool("Animating", false);

            
            // Only Colorless is mapped here, so an Ice or Volcano home is compared in its raw form
            // when the button's home flag is set below.
            var homeFieldColor = player.Homefield;
            if (homeFieldColor == FieldColor.Colorless)
            {
                homeFieldColor = game.ColorToColorless;
            }

            var costs = 0;
            if ((fieldColor != FieldColor.Ice) && (fieldColor != FieldColor.Volcano) )
            {
                costs = MapController.GetTerraformSteps(sortedColors[i], fieldColor, game);
            }

            // The hex's own colour is offered only when it is already the home colour and this is
            // not end of round. The third argument marks the home-colour button.
            if (sortedColors[i] == fieldColor)
            {
                this.terraformButtons[i].Init(sortedColors[i], fieldColor == homeFieldColor && !action.EndOfRound, sortedColors[i] == homeFieldColor);
            }
            else
            {
                // Another colour is offered when its step count fits the shovels. For example, 2
                // steps against 3 shovels gives true, and 4 steps gives false.
                this.terraformButtons[i].Init(sortedColors[i], costs <= shovels && (fieldColor != FieldColor.Ice && fieldColor != FieldColor.Volcano), sortedColors[i] == homeFieldColor);
            }

        }

        if (player.Homefield == FieldColor.Ice)
        {
            this.iceTerraformButton.GetComponent<Animator>().SetBool("Animating", false);
            // Steps are counted from Ice to the hex colour, and affordability uses the same shovel
            // total as the main buttons.
            var costs = MapController.GetTerraformSteps(FieldColor.Ice, fieldColor, game);
            if (fieldColor == FieldColor.Ice)
            {
                this.iceTerraformButton.Init(FieldColor.Ice, fieldColor == player.Homefield && !action.EndOfRound, true);
            }
            else
            {
                this.iceTerraformButton.Init(FieldColor.Ice, (costs <= shovels), false);
            }


        }

        // Only the first Text of each array is written. The current resource values come straight
        // from the player's Ressources array, indexed by the enum value.
        magicValue3a[0].text = player.Ressources[(int)RessourceType.ManaRed].ToString();
        priestValue[0].text = player.Ressources[(int)RessourceType.Priest].ToString();
        workerValue[0].text = player.Ressources[(int)RessourceType.Worker].ToString();
        goldValue[0].text = player.Ressources[(int)RessourceType.Coin].ToString();

        // The income for each building type is the entry of its income table at the index given by
        // that building's counter resource, so a counter of 0 picks the first entry. Additional
        // income actions are appended and the whole list is merged as round income.
        var income = new List<EarnRessourceAction>();

        income.Add(player.HouseIncomeActions[player.Ressources[(int)RessourceType.HouseCounter]]);
        income.Add(player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouseCounter]]);
        income.Add(player.TempleIncomeActions[player.Ressources[(int)RessourceType.TempleCounter]]);
        income.Add(player.CastleIncomeActions[player.Ressources[(int)RessourceType.CastleCounter]]);
        income.Add(player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.SanctuaryCounter]]);

        income.AddRange(player.AdditionalIncomeActions);

        var i_income = ActionController.MergeIncomeActions(game, player, income, IncomeSource.Round);
        // Resources missing from the merged dictionary are shown as "0" rather than left with
        // earlier text.
        if (i_income.RessourceDict.ContainsKey(RessourceType.ManaBlack))
        {
            magicIncomeValue[0].text = i_income.RessourceDict[RessourceType.ManaBlack].ToString();
        }
        else
        {
            magicIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Priest))
        {
            priestIncomeValue[0].text = i_income.RessourceDict[RessourceType.Priest].ToString();
        }
        else
        {
            priestIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Worker))
        {
            workerIncomeValue[0].text = i_income.RessourceDict[RessourceType.Worker].ToString();
        } else
        {
            workerIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Coin))
        {
            goldIncomeValue[0].text = i_income.RessourceDict[RessourceType.Coin].ToString();
        }
        else
        {
            goldIncomeValue[0].text = "0";
        }

        // The eye button is shown only by InitChooseFactionColor, and both the confirm and reject
        // handlers hide it again.
        EyeButton.SetActive(false);
    }

    /// <summary>
    /// Sets up terraforming to a fixed target colour. Only the target's button is passed true, and
    /// the cost text later comes from the action's ShovelCost and FreeShovels.
    /// </summary>
    public void Init(Player player, FieldColor fieldcolor, Action<FieldColor> confirmAction, Action rejectAction, TerraformToColorAction action)
    {
        this.player = player;
        this.currentcolor = fieldcolor;
        this.terraformtocolormode = true;
        this.action = action;
        this.rightText.text = String.Empty;
        this.leftText.text = ScriptLocalization.Get("TerraformToColorDescription");
        this.selectedColor = FieldColor.None;
        this.confirmButton.interactable = false;
        this.confirmClickedAction = confirmAction;
        this.rejectClickedAction = rejectAction;

        // For a Volcano target, every button is set to Volcano and the ice button is hidden. The
        // early return leaves the resource and income texts as the previous Init left them.
        if (action.TargetColor == FieldColor.Volcano)
        {
            for (int i = 0; i < this.terraformButtons.Length; i++)
            {
                this.terraformButtons[i].Init(FieldColor.Volcano, true, false);

            }
            this.iceTerraformButton.gameObject.SetActive(false);
            return;
        }

        var homecolor = player.Homefield;
        var game = GameHolder._.GetCurrentGameData().Data;
        if (homecolor == FieldColor.Ice)
        {
            homecolor = game.ColorToIce;
        }
        if (homecolor == FieldColor.Volcano)
        {
            homecolor = game.ColorToVolcano;
        }
        if (homecolor == FieldColor.Colorless)
        {
            homecolor = game.ColorToColorless;
        }
        this.iceTerraformButton.gameObject.SetActive(player.Homefield == FieldColor.Ice);

        var sortedColors = MapController.GetSortedColors(homecolor);

        for (int i = 0; i < this.terraformButtons.Length; i++)
        {
            // Only the button whose colour equals the target gets true in both flags. When the
            // target is not among the sorted colours, no button gets true.
            this.terraformButtons[i].Init(sortedColors[i], action.TargetColor == sortedColors[i], action.TargetColor == sortedColors[i]);

        }

        if (player.Homefield == FieldColor.Ice)
        {
            this.iceTerraformButton.Init(FieldColor.Ice, action.TargetColor == FieldColor.Ice, action.TargetColor == FieldColor.Ice);

        }

        magicValue3a[0].text = player.Ressources[(int)RessourceType.ManaRed].ToString();
        priestValue[0].text = player.Ressources[(int)RessourceType.Priest].ToString();
        workerValue[0].text = player.Ressources[(int)RessourceType.Worker].ToString();
        goldValue[0].text = player.Ressources[(int)RessourceType.Coin].ToString();

        var income = new List<EarnRessourceAction>();

        income.Add(player.HouseIncomeActions[player.Ressources[(int)RessourceType.HouseCounter]]);
        income.Add(player.TradeHouseIncomeActions[player.Ressources[(int)RessourceType.TradeHouseCounter]]);
        income.Add(player.TempleIncomeActions[player.Ressources[(int)RessourceType.TempleCounter]]);
        income.Add(player.CastleIncomeActions[player.Ressources[(int)RessourceType.CastleCounter]]);
        income.Add(player.SanctuaryIncomeActions[player.Ressources[(int)RessourceType.SanctuaryCounter]]);

        income.AddRange(player.AdditionalIncomeActions);

        var i_income = ActionController.MergeIncomeActions(game, player, income, IncomeSource.Round);
        if (i_income.RessourceDict.ContainsKey(RessourceType.ManaBlack))
        {
            magicIncomeValue[0].text = i_income.RessourceDict[RessourceType.ManaBlack].ToString();
        }
        else
        {
            magicIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Priest))
        {
            priestIncomeValue[0].text = i_income.RessourceDict[RessourceType.Priest].ToString();
        }
        else
        {
            priestIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Worker))
        {
            workerIncomeValue[0].text = i_income.RessourceDict[RessourceType.Worker].ToString();
        }
        else
        {
            workerIncomeValue[0].text = "0";
        }
        if (i_income.RessourceDict.ContainsKey(RessourceType.Coin))
        {
            goldIncomeValue[0].text = i_income.RessourceDict[RessourceType.Coin].ToString();
        }
        else
        {
            goldIncomeValue[0].text = "0";
        }

        EyeButton.SetActive(false);
    }

    /// <summary>
    /// Sets up faction colour choice. Colours other players already hold are passed false, and no
    /// cost text is produced later.
    /// </summary>
    public void InitChooseFactionColor(Player player, Action<FieldColor> confirmAction, Action rejectAction, List<FieldColor> alreadySelectedColors)
    {
        this.player = player;
        this.leftText.text = ScriptLocalization.Get("ChooseFactionColorDescription");
        this.rightText.text = String.Empty;
        this.currentcolor = FieldColor.None;
        zfMonoBehaviourSingleton<TutorialScreenManager>._.Hide();
        this.selectedColor = FieldColor.None;
        this.confirmButton.interactable = false;
        this.confirmClickedAction = confirmAction;
        this.rejectClickedAction = rejectAction;

        var homecolor = player.Homefield;
        // A missing or Volcano home falls back to Desert so that GetSortedColors still gets an
        // ordinary starting colour. The ice button is always hidden here.
        if(homecolor == FieldColor.None || homecolor == FieldColor.Volcano)
        {
            homecolor = FieldColor.Desert;
        }
        if (homecolor == FieldColor.Colorless)
        {
            homecolor = GameHolder._.GetCurrentGameData().Data.ColorToColorless;
        }

        var sortedColors = MapController.GetSortedColors(homecolor);
        this.iceTerraformButton.gameObject.SetActive(false);

        for (int i = 0; i < this.terraformButtons.Length; i++)
        {
            this.terraformButtons[i].Init(sortedColors[i], !alreadySelectedColors.Contains(sortedColors[i]), false);
        }
        EyeButton.SetActive(true);
    }

    /// <summary>
    /// During the tutorial, confirm goes through only for three step and colour pairs: step 138
    /// with Forest, step 204 with Forest, and step 320 with Desert. Every other combination returns
    /// without calling the callback.
    /// </summary>
    public void ConfirmClicked()
    {
        if (MainGameScreenManager._.InTutorial)
        {
            if (MainGameScreenManager._.TutorialStep != 138 || selectedColor != FieldColor.Forest)
            {
                if (MainGameScreenManager._.TutorialStep != 204 || selectedColor != FieldColor.Forest)
                {
                    if (MainGameScreenManager._.TutorialStep != 320 || selectedColor != FieldColor.Desert)
                    {
                        return;
                    }
                }
            }
        }
        // The callback runs before the tutorial step is advanced below.
        confirmClickedAction(selectedColor);
        EyeButton.SetActive(false);
        // Tutorial 3 asks for the hex and the terrain in step 319: on to "Well done" (321).
        if (MainGameScreenManager._.InTutorial && MainGameScreenManager._.TutorialStep == 320)
        {
            MainGameScreenManager._.TutorialStep++;
            MainGameScreenManager._.AdvanceTutorial();
        }
    }

    /// <summary>
    /// Outside the tutorial, this hands control back through the stored reject callback and hides
    /// the eye button.
    /// </summary>
    public void RejectClicked()
    {
        // As the confirm view's Reject: the tutorial's steps go on only with the terrain they ask for.
        if (MainGameScreenManager._.InTutorial)
        {
            return;
        }
        rejectClickedAction();
        EyeButton.SetActive(false);
    }

    /// <summary>
    /// Stores the choice, enables confirm and highlights the matching button through its Animator
    /// "Animating" flag. It then writes a cost description into rightText according to the mode set
    /// by the last Init.
    /// </summary>
    public void TerraformSelected(FieldColor color)
    {
        selectedColor = color;
        confirmButton.interactable = true;

        // Each button shows the terrain its screen laid it out with (the screens order the terrains by different home terrains).
        for (int i = 0; i < this.terraformButtons.Length; i++)
        {
            this.terraformButtons[i].GetComponent<Animator>().SetBool("Animating", this.terraformButtons[i].Color == color);
        }

        this.iceTerraformButton.GetComponent<Animator>().SetBool("Animating", color == FieldColor.Ice);

        if (currentcolor == FieldColor.None)
        {
            return;
        }

        if (terraformtocolormode)
        {
            var action_specific = (TerraformToColorAction)this.action;
            // Picking the colour the hex already has shows the player's house building payment
            // instead of a terraform cost.
            if(selectedColor == currentcolor)
            {
                rightText.text = ScriptLocalization.Get("TerraformScreenCostToOwn") + Environment.NewLine + CostStringCreator.Instance.CreateCostString(player.BuildHouseAction.PaymentDict);

            }
            else
            {
                // Shovels still to pay are clamped at zero and priced in workers. For example,
                // ShovelCost 3, FreeShovels 1 and ShovelWorkerCost 2 give 2 shovels, shown as 4
                // workers after the formatted shovel line.
                var costs = Math.Max(action_specific.ShovelCost - action_specific.FreeShovels, 0);

                // When the free shovels cover everything, only the localized line, formatted with
                // total and free shovels, is shown, with no payment string.
                if (costs <= 0)
                {
                    rightText.text = string.Format(ScriptLocalization.Get("TerraformScreenCost"), action_specific.ShovelCost, action_specific.FreeShovels);
                }
                else
                {
                    var dict = new Dictionary<RessourceType, int> { { RessourceType.Worker, (this.player.ShovelWorkerCost*costs) } };
                    rightText.text = string.Format(ScriptLocalization.Get("TerraformScreenCost"), action_specific.ShovelCost, action_specific.FreeShovels) + Environment.NewLine + CostStringCreator.Instance.CreateCostString(dict);
                }
            }
        }
        else
        {
            var action_specific = (TerraformAction)this.action;
            if (selectedColor == currentcolor)
            {
                rightText.text = ScriptLocalization.Get("TerraformScreenCostToOwn") + Environment.NewLine + CostStringCreator.Instance.CreateCostString(player.BuildHouseAction.PaymentDict);
            }
            else
            {
                // Steps are counted from the selected colour to the current one, and the free
                // amount is subtracted. For example, 3 steps minus FreeAmount 1 leaves 2 to pay.
                var costs = MapController.GetTerraformSteps(selectedColor, currentcolor, GameHolder._.GetCurrentGameData().Data);
                var discountcosts = costs - action_specific.FreeAmount;

                if (discountcosts <= 0)
                {
                    rightText.text = string.Format(ScriptLocalization.Get("TerraformScreenCost"), costs, action_specific.FreeAmount);
                }
                else
                {

                    var dic = new Dictionary<RessourceType, int>();

                    // Like the affordability check in Init, Darklings pay one priest per shovel,
                    // and other factions pay ShovelWorkerCost workers per shovel. For example, 2
                    // shovels at cost 2 give 4 workers.
                    if (player.Faction != FactionType.Darklings)
                    {
                        dic[RessourceType.Worker] = (this.player.ShovelWorkerCost * discountcosts);
                    }
                    else
                    {
                        dic[RessourceType.Priest] = discountcosts;
                    }

                    rightText.text = string.Format(ScriptLocalization.Get("TerraformScreenCost"), costs, action_specific.FreeAmount) + Environment.NewLine + CostStringCreator.Instance.CreateCostString(dic);
                }
            }
        }

    }

    /// <summary>
    /// Toggles the layer. Clicks are ignored while a transition runs, and when visible is false the
    /// "Exit" transition plays and visible becomes true. The flag flips immediately, while
    /// animating clears only in the tween's callback.
    /// </summary>
    public void EyeClicked()
    {
        if (animating)
        {
            return;
        }
        animating = true;
        if (visible)
        {
            this.LayerTweener.StartTransition("Enter", () => { animating = false; });
            visible = false;
        }
        else
        {
            this.LayerTweener.StartTransition("Exit", () => { animating = false; });
            visible = true;
        }
    }

}
