using System;
using System.Collections.Generic;
using System.Linq;
using _GarvoVoLibs;

/// <summary>
/// Plays named screen transitions one after another: each moves a set of elements in or out, and when all of
/// them are done the transition's callback runs and the next queued transition starts.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    [Serializable]
    public class Step
    {
        public zfUGUITweener Tweener;
        public string TransitionName;
    }

    [Serializable]
    public class Transition
    {
        public string Name;
        public List<Step> Steps = new List<Step>();
    }

    public List<Transition> Transitions = new List<Transition>();

    private readonly Queue<KeyValuePair<string, Action>> queue = new Queue<KeyValuePair<string, Action>>();
    private bool playing;

    public void Play(string name, Action onDone = null)
    {
        queue.Enqueue(new KeyValuePair<string, Action>(name, onDone));
        if (!playing)
        {
            PlayNext();
        }
    }

    private void PlayNext()
    {
        if (queue.Count == 0)
        {
            playing = false;
            return;
        }
        playing = true;
        KeyValuePair<string, Action> next = queue.Dequeue();
        Transition transition = Transitions.FirstOrDefault(t => t.Name == next.Key);
        Action finish = () =>
        {
            if (next.Value != null)
            {
                next.Value();
            }
            PlayNext();
        };
        if (transition == null || transition.Steps.Count == 0)
        {
            Db.LogWarning("Transition not found: " + next.Key);
            finish();
            return;
        }
        int left = transition.Steps.Count;
        foreach (Step step in transition.Steps)
        {
            step.Tweener.StartTransition(step.TransitionName, () =>
            {
                if (--left == 0)
                {
                    finish();
                }
            });
        }
    }
}
