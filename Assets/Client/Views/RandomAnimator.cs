using UnityEngine;

/// <summary>
/// An idle animation (the faction portraits of the players window): each time its Animator is enabled, it starts
/// "Animating" after a random delay of up to MaxDelay seconds, so the portraits do not move in step.
/// </summary>
[RequireComponent(typeof(Animator))]
public class RandomAnimator : MonoBehaviour
{
    public float MaxDelay = 2f;

    private bool waiting;
    private bool playing;
    private float startAt;

    public Animator Animator { get; private set; }

    void Awake()
    {
        Animator = GetComponent<Animator>();
        if (Animator == null)
        {
            Animator = gameObject.AddComponent<Animator>();
        }
    }

    void Update()
    {
        if (!Animator.enabled)
        {
            if (playing)
            {
                Animator.SetBool("Animating", false);
            }
            waiting = false;
            playing = false;
            return;
        }
        if (!waiting && !playing)
        {
            startAt = Time.time + Random.Range(0, (int)(MaxDelay * 1000f) + 1) / 1000f;
            waiting = true;
        }
        if (waiting && Time.time >= startAt)
        {
            Animator.SetBool("Animating", true);
            waiting = false;
            playing = true;
        }
    }
}
