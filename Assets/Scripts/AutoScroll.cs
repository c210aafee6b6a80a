/*
 * Scrolls the attached ScrollRect from its top-right corner toward the bottom-left over CycleTime
 * seconds once StartScrolling is called; disabling the object or calling OnMove stops the sweep
 * where it is.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class AutoScroll : zfMonoBehaviourSingleton<AutoScroll>
{
    public float CycleTime;
    float timeCycled;

    ScrollRect scrollRect;
    bool cycle;

    public void StartScrolling()
    {
        scrollRect = GetComponent<ScrollRect>();

        cycle = true;
        timeCycled = 0;
        scrollRect.normalizedPosition = new Vector2(1, 1);
    }

    void OnDisable()
    {
        cycle = false;
    }


  
    void Update()
    {
        if (cycle)
        {
            timeCycled += Time.deltaTime;
            if (timeCycled > CycleTime)
            {
                cycle = false;
            }
            // Position falls linearly with elapsed time, e.g. CycleTime 4 and 1 second elapsed
            // gives (0.75, 0.75).
            scrollRect.normalizedPosition = new Vector2(1 - timeCycled/CycleTime, 1 - timeCycled / CycleTime);
        }
   
    }

    public void OnMove()
    {
        cycle = false;
    }
}
