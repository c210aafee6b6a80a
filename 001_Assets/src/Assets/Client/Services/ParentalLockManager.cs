using System;

/// <summary>
/// Stands in for the parental gate shown before the bug report when ParameterHolder asks for it: no gate exists here,
/// so the guarded action runs at once.
/// </summary>
public class ParentalLockManager : zfMonoBehaviourSingleton<ParentalLockManager>
{
    public void Init(Action unlocked)
    {
        unlocked();
    }
}
