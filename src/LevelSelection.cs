/*
 * Level-select screen: hides lock overlays for saved unlocked levels; button handlers store the
 * chosen level, show an ad, then load the adjacent scene in build order.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    public static int LevelNumber = 1;
    public AudioSource btnTap;
    public GameObject Loading;
    public GameObject[] Locks;
    // Start is called before the first frame update
    void Start()
    {
        // With "OpenLevels" at 3, lock indices 1 to 3 get hidden; index 0 is never touched.
        for (int i = 1; i < PlayerPrefs.GetInt("OpenLevels") + 1; i++)
        {
            // Skips saved counts larger than the Locks array.
            if (i < Locks.Length)
            {
                Locks[i].SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Play(int lvlNum)
    {
        btnTap.Play();
        // Static, so the value outlasts the scene load below.
        LevelNumber = lvlNum;
        AdManager.instence.CallAds();
        Loading.SetActive(true);
        AdManager.instence.FireBaceEvent("Level-Play", "Level-Number", lvlNum);
        Application.LoadLevel(Application.loadedLevel+1);
    }

    public void Back()
    {
        btnTap.Play();
        AdManager.instence.CallAds();
        Application.LoadLevel(Application.loadedLevel - 1);
    }
}
