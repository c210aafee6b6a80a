using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parental gate shown before the bug report when ParameterHolder asks for it: a sum only an adult is expected to
/// work out, in a panel; the guarded action runs only on the right answer, a wrong one closes the panel.
/// </summary>
public class ParentalLockManager : zfMonoBehaviourSingleton<ParentalLockManager>
{
    public Text Question;
    public InputField Answer;

    private Action unlocked;
    private int sum;

    public void Init(Action unlocked)
    {
        this.unlocked = unlocked;
        int first = UnityEngine.Random.Range(12, 60), second = UnityEngine.Random.Range(12, 60);
        sum = first + second;
        Question.text = first + " + " + second + " = ?";
        Answer.text = string.Empty;
        GetComponent<zfUGUITweener>().StartTransition("Enter");
    }

    /// <summary>The panel's Ok: closes it, and runs the guarded action if the answer is the sum.</summary>
    public void ConfirmClicked()
    {
        GetComponent<zfUGUITweener>().StartTransition("Exit");
        Action action = unlocked;
        unlocked = null;
        int answer;
        if (action != null && int.TryParse(Answer.text.Trim(), out answer) && answer == sum)
        {
            action();
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.Play("Error");
        }
    }
}
