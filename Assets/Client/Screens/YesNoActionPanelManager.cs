using System;
using UnityEngine.UI;

/// <summary>
/// A question with Yes and No; the answer closes the panel and runs its action. Active while it is open.
/// Init's flags: hideYes/hideNo leave a single answer, lockNo greys No out (the tutorial wants Yes), minimizable
/// shows a button that moves the panel out of the way and back (to look at the map before answering).
/// </summary>
public class YesNoActionPanelManager : zfMonoBehaviourSingleton<YesNoActionPanelManager>
{
    public Text QuestionText;
    public Button YesButton;
    public Button NoButton;
    public Button MinimizeButton;

    public bool Active { get; private set; }

    private Action yesAction;
    private Action noAction;
    private bool minimized;

    protected override void Awake()
    {
        base.Awake();
        YesButton.onClick.AddListener(() => Answer(yesAction));
        NoButton.onClick.AddListener(() => Answer(noAction));
        MinimizeButton.onClick.AddListener(MinimizeClicked);
    }

    public void Init(string text, Action yes, Action no, bool hideYes, bool hideNo, bool lockNo, bool minimizable)
    {
        QuestionText.text = text;
        yesAction = yes;
        noAction = no;
        YesButton.gameObject.SetActive(!hideYes);
        NoButton.gameObject.SetActive(!hideNo);
        NoButton.interactable = !lockNo;
        MinimizeButton.gameObject.SetActive(minimizable);
        Active = true;
        minimized = false;
        GetComponent<zfUGUITweener>().StartTransition("Enter");
    }

    public void Hide()
    {
        if (Active)
        {
            Active = false;
            GetComponent<zfUGUITweener>().StartTransition("Exit");
        }
    }

    public void MinimizeClicked()
    {
        if (Active)
        {
            minimized = !minimized;
            GetComponent<zfUGUITweener>().StartTransition(minimized ? "Exit" : "Enter");
        }
    }

    private void Answer(Action action)
    {
        if (!Active)
        {
            return;
        }
        Hide();
        if (action != null)
        {
            action();
        }
    }
}
