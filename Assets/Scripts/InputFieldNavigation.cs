/*
 * Moves keyboard focus with Tab from this object to the next selectable below or above it, as set
 * by Direction. When the target is an input field, it simulates a click on that field.
 */
using UnityEngine;
using System.Diagnostics;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class InputFieldNavigation : MonoBehaviour
{
    public NavigationDirection Direction;
    EventSystem system;
    public enum NavigationDirection
    {
        Down,
        Up
    };

    void Start()
    {
        system = EventSystem.current;
    }

    public void Update()
    {
        // Acts only while this object is the selected one, so each field in a chain handles its
        // own Tab press.
        if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject == gameObject)
        {
            Selectable next = null;
            if (Direction == NavigationDirection.Down)
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            }
            else
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            }

            if (next != null)
            {
                system.SetSelectedGameObject(next.gameObject);
                next.Select();

                InputField inputfield = next as InputField;
                if (inputfield != null)
                {
                    // The synthetic pointer click puts the new input field into editing mode
                    // rather than merely highlighting it.
                    inputfield.OnPointerClick(new PointerEventData(system));
                }
            }
        }

    }
}
