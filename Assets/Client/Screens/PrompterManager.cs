using UnityEngine.UI;

/// <summary>The instruction banner: Show puts the text in and moves it in; it moves out after ShowSeconds.</summary>
public class PrompterManager : zfMonoBehaviourSingleton<PrompterManager>
{
    public Text PromptText;
    public float ShowSeconds = 4f;

    private Run hideRun;

    public void Show(string text)
    {
        PromptText.text = text;
        zfUGUITweener tweener = GetComponent<zfUGUITweener>();
        tweener.StartTransition("Enter");
        if (hideRun != null)
        {
            hideRun.Abort();
        }
        hideRun = Run.After(ShowSeconds, () => tweener.StartTransition("Exit"));
    }
}
