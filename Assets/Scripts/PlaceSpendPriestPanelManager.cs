/// <summary>
/// Opens a two-choice panel with the "Enter" transition and stores the place and spend callbacks
/// given to Init. Each choice plays "Exit" first and runs its callback only after the transition
/// finishes. Spend is ignored during the tutorial, and Hide closes the panel without running either
/// callback.
/// </summary>
public class PlaceSpendPriestPanelManager : zfMonoBehaviourSingleton<PlaceSpendPriestPanelManager>
{
    private System.Action Place;
    private System.Action Spend;

    public void Init(System.Action place, System.Action spend)
    {
        this.Place = () =>
        {
            place();
        };
        this.Spend = () =>
        {
            spend();
        };
        this.GetComponent<zfUGUITweener>().StartTransition("Enter");
    }

    public void DoPlaceAction()
    {
        this.GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
        {
            this.Place();
        });
    }

    public void DoSpendAction()
    {
        if (MainGameScreenManager._.InTutorial)
        {
            return;
        }
        this.GetComponent<zfUGUITweener>().StartTransition("Exit",() =>
        {
            this.Spend();
        });
    }

    public void Hide()
    {
        this.GetComponent<zfUGUITweener>().StartTransition("Exit");
    }
}
