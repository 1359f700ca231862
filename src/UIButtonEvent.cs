/*
 * Keeps a Pressed flag from pointer events and raises OnPress once per pointer-down, so other code
 * can either poll Pressed or subscribe.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public bool Pressed;

    public System.Action OnPress;

    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed = true;
        if (OnPress != null)
            OnPress();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Entering sets Pressed even when no button is held, so a hover or a finger sliding back
        // on counts as pressed until exit or release.
        Pressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Pressed = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }

    public void Update()
    {
    }
}
