using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;


/*This script uses the IPointerDownHandler and IPointerUpHandler interfaces to check if a button is down or up. */
public class MyButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public static bool buttonPressed;


    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }

}
