/// <summary>
/// Tutorial steps at which a click on a player's HUD is expected (PlayerInfo), i.e. MainGameScreenManager.TutorialStep
/// after the Show of the text that asks for it (Show(TutorialStep++, ...) leaves the next step number).
/// </summary>
public enum TutorialStep
{
    // Tutorial126 "Tap your opponent to look at their faction."
    OtherPlayerClick = 127,
    // Tutorial132 "Tap your own player to choose an action."
    OwnPlayerClick = 133,
    // Tutorial202 "Open your actions and raise your shipping." (ActionViewManager lets action 1 through at 203)
    OwnPlayerClickUpgradeShip = 203,
    // Tutorial220 "Open your actions again." (pass, action 7, at 221)
    OwnPlayerClickEndTurn = 221,
    // Tutorial302 "Open your actions." (send a priest, action 4, at 303)
    OwnPlayerClickPlacePriest = 303,
    // Tutorial315 "Open your actions." (special action, action 6, from 316 on)
    OwnPlayerClickForUpgradeSanctuary = 316
}
