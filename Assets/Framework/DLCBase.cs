using Net.Net;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of the DLC screen: its store product, its state and its Buy button. It is activated (ActivateAction) once,
/// and only when the store says it is paid.
/// </summary>
public abstract class DLCBase : MonoBehaviour
{
    public string ProductId;
    public Text StateText;
    public Button BuyButton;

    private bool activated;

    /// <summary>Shows whether the item is paid; a paid one not yet activated is activated.</summary>
    public void Refresh(bool paid)
    {
        StateText.text = paid ? "Bought" : "Locked";
        BuyButton.gameObject.SetActive(!paid);
        if (paid && !activated)
        {
            activated = true;
            ActivateAction();
        }
    }

    public void BuyClicked()
    {
        AppStore.Buy(ProductId).Done(id => Refresh(true)).Fail(e =>
        {
            MonoBehaviourSingleton<SoundManager>.Instance.Play("Error");
            zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.ShowBlock(e.Message, "Ok", zfMonoBehaviourSingleton<LoadingBlockerManager>.Instance.HideBlock);
        });
    }

    protected abstract void ActivateAction();
}
