/*
 * Sets isClicked to true on a pointer press; nothing here resets it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_event : MonoBehaviour, IPointerDownHandler
{

    public bool isClicked = false;

    public virtual void OnPointerDown(PointerEventData ped)
    {
        isClicked = true;
    }
}
