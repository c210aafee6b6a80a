// Stand-in for the UniRate app-store rating plug-in: there is no app store, so it only logs that no prompt is shown.
using UnityEngine;

public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public void RateIfNetworkAvailable()
    {
        Debug.Log("UniRate: no app store, no rating prompt");
    }
}
