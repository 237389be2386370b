/*
 * Opens the privacy policy page in the device's browser.
 */
using UnityEngine;

public class PPolicy : MonoBehaviour {

    public void OpenLink()
    {
        Application.OpenURL("https://privacy.example/privacy-policy/");
    }

}
