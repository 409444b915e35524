/*
 * Closes the menu of the parent UITopController when this mask is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MFMaskScript : MonoBehaviour, IPointerDownHandler {
    public void OnPointerDown(PointerEventData eventData)
    {
        GetComponentInParent<UITopController>().CloseMenu();
    }
}
