/*
 * Keeps a UI element placed over a world-space Transform. Each frame it converts the target's
 * screen position into coordinates centred on the canvas, hides the first child while that point
 * lies outside the canvas rectangle, and shrinks the element as the camera gets farther away. A
 * null reference anywhere in the frame turns following off, and nothing here sets Follow back on.
 */
using UnityEngine;

public class Follow3dObject : MonoBehaviour
{
    public static float DistanceModifier = 50;

    public Transform ObjectToFollow;
    public Canvas ObjectCanvas;
    public bool Follow = true;
    RectTransform ownTransform;

    /// <summary>
    /// Remembers the first child's last active state so SetActive is called only when the on-screen
    /// state changes.
    /// </summary>
    bool istactive = true;

    public void Start()
    {
        ownTransform = GetComponent<RectTransform>();
    }

    public void Update()
    {

       
        try
        {
            if (!Follow) 
                return;
            ownTransform.anchoredPosition = GetScreenPosition(ObjectToFollow, ObjectCanvas, Camera.main);
            // hide, when is outside screen (the position is from the canvas' centre)
            Vector2 size = ObjectCanvas.GetComponent<RectTransform>().sizeDelta;
            if (ownTransform.anchoredPosition.x < -size.x / 2 || ownTransform.anchoredPosition.x > size.x / 2 ||
                ownTransform.anchoredPosition.y < -size.y / 2 || ownTransform.anchoredPosition.y > size.y / 2)
            {
                if (istactive)
                {
                    istactive = false;
                    gameObject.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                if (!istactive)
                {
                    istactive = true;
                    gameObject.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

            if (istactive)
            {
                // Distance is divided by the shared DistanceModifier and clamped to at least 1, so
                // the scale never exceeds 1; e.g. 150 units away with modifier 50 gives scale 1/3.
                var DistanceFromObject = Vector3.Distance(ObjectToFollow.position, Camera.main.transform.position) / DistanceModifier;
                if (DistanceFromObject < 1)
                    DistanceFromObject = 1;

                ownTransform.localScale = new Vector3(1 / DistanceFromObject, 1 / DistanceFromObject, 1 / DistanceFromObject);


            }
            


        }
        catch (System.NullReferenceException)
        {
            //Camera or target is missing; stop following
            Follow = false;
        }
    }

    public static Vector2 GetScreenPosition(Transform transform, Canvas canvas, Camera cam)
    { 


        Vector2 ViewportPosition;
        {
            float width = canvas.GetComponent<RectTransform>().sizeDelta.x;
            float height = canvas.GetComponent<RectTransform>().sizeDelta.y;

            float x = Camera.main.WorldToScreenPoint(transform.position).x / Screen.width;
            float y = Camera.main.WorldToScreenPoint(transform.position).y / Screen.height;

            // Screen fractions are mapped to a canvas-centred frame, e.g. a point at 75% of screen
            // width on an 800-wide canvas gives x = 600 - 400 = 200.
            ViewportPosition = new Vector2((width*x - width/2), (y*height - height/2));
        }

        //now you can set the position of the ui element
        return  ViewportPosition;
    }
}
