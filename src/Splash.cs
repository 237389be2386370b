/*
 * Fades the splash image in and back out by one alpha step per frame, then loads the next scene
 * once at least six seconds have passed since this scene loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour {
    public Image splash;
    bool isCompleted = false, isStop = false;
    byte alpha = 0x01;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!isStop)
        {
            // Alpha starts at 1, climbs to 255 over 254 frames and then falls back to 0 over 255
            // more, at which point the fade stops.
            if (alpha == 0xff)
            {
                isCompleted = true;
            }
            if (!isCompleted)
            {
                alpha++;
            }
            else
            {
                
                alpha--;
            }

            
            splash.color = new Color32(255, 255, 255, alpha);
		
            if(alpha<=0)
            {
                isStop = true;
            }

        }

        if (isStop && Time.timeSinceLevelLoad > 6f)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
	}
}
