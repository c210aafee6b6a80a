using System;

/// <summary>In-game options: the animation speed, i.e. ParameterHolder.GUIMovementDuration, the time every move and window takes.</summary>
public class OptionsManager : zfMonoBehaviourSingleton<OptionsManager>
{
    private float normalDuration = -1f;

    /// <summary>speed n plays the animations n times as fast; -1 (or anything below 1) is the normal speed again.</summary>
    public void SetSpeed(int speed)
    {
        if (normalDuration < 0f)
        {
            normalDuration = ParameterHolder._.GUIMovementDuration;
        }
        ParameterHolder._.GUIMovementDuration = normalDuration / Math.Max(speed, 1);
    }
}
