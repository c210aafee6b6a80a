using System;

/// <summary>Small helpers on numbers (e.g. TutorialStep.Is(135, 303)).</summary>
public static class IntExtensions
{
    /// <summary>True when the value equals one of the given ones.</summary>
    public static bool Is(this int value, params int[] values)
    {
        return Array.IndexOf(values, value) >= 0;
    }
}
