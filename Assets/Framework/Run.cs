using System;
using System.Collections;
using UnityEngine;

/// <summary>Runs an action later on the frame loop.</summary>
public class Run
{
    private class Runner : MonoBehaviour
    {
    }

    private static Runner runner;
    private bool aborted;

    public static Run After(float seconds, Action action)
    {
        if (runner == null)
        {
            runner = new GameObject("Run").AddComponent<Runner>();
        }
        var run = new Run();
        runner.StartCoroutine(run.Wait(seconds, action));
        return run;
    }

    private IEnumerator Wait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        if (!aborted)
        {
            action();
        }
    }

    public void Abort()
    {
        aborted = true;
    }
}
