using UnityEngine.UI;
using Net.Net;

/// <summary>The DLC screen: each item's state as the store's restored purchases give it, then the store's online part.</summary>
public abstract class DLCManagerBase<TGame, TPlayer, TStatistics> : zfMonoBehaviourSingleton<DLCManagerBase<TGame, TPlayer, TStatistics>>
{
    public Button restoreButton;
    public Button goOnlineButton;
    public DLCBase[] DLCs;

    public void Init()
    {
        var paid = AppStore.Restore();
        foreach (DLCBase dlc in DLCs)
        {
            dlc.Refresh(paid.Contains(dlc.ProductId));
        }
        GetOnlineDLC();
    }

    public abstract void GetOnlineDLC();
}
