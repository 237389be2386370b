/*
 * Runs the main menu. It restores the saved music and sound volumes onto the sliders, applies them
 * to the two audio sources and, while the settings panel is open, keeps the volumes and saved
 * values matched to the sliders every frame. Button handlers play the tap sound, request an ad,
 * open panels or store pages, and Play loads the next scene in build order. Escape closes settings
 * and raises the exit confirmation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public bool IsDevelopmentComplete;
    public GameObject LoadingImage;
    public Slider MusicSlider, SoundSlider;
    public AudioSource BGMusic, buttontap;
    public GameObject SettingsPannel, ExitPanel;

    // Use this for initialization
    void Start () {
        // The time scale carries over between scenes, and the game scene sets it to zero when
        // paused or finished, so it is reset here.
        Time.timeScale = 1;

        // The stored volumes, if any, go back on the sliders before the keys are written below.
        MusicSlider.value = PlayerPrefs.GetFloat("Music", MusicSlider.value);
        SoundSlider.value = PlayerPrefs.GetFloat("Sound", SoundSlider.value);
        PlayerPrefs.SetInt("Sounds", 1);
        PlayerPrefs.SetInt("Music", 1);

        // The slider values are saved as the stored Music and Sound volumes every time the menu opens.
        PlayerPrefs.SetFloat("Music", MusicSlider.value);
        PlayerPrefs.SetFloat("Sound", SoundSlider.value);

        BGMusic.volume = MusicSlider.value;
        buttontap.volume = SoundSlider.value;

    }
	
	// Update is called once per frame
	void Update () {
		// Polling every frame means a slider drag is heard and saved at once, with no slider
		// callbacks.
		if(SettingsPannel.activeSelf)
        {
            BGMusic.volume = MusicSlider.value;
            buttontap.volume = SoundSlider.value;

            PlayerPrefs.SetFloat("Music", MusicSlider.value);
            PlayerPrefs.SetFloat("Sound", SoundSlider.value);

        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseDailogue(SettingsPannel);
            ExitPanel.SetActive(true);

        }

    }

    public void PlayButtonMethod()
    {
       buttontap.Play();
        
        AdManager.instence.CallAds();

        // The loading image is optional; when set, it is shown before the blocking scene load
        // below.
        if (LoadingImage)
        {
            LoadingImage.SetActive(true);
        }
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void SettingPannelMethod()
    {
        buttontap.Play();
        AdManager.instence.CallAds();

        SettingsPannel.SetActive(true);
    }

    public void CloseDailogue(GameObject gm)
    {
        buttontap.Play();
        gm.SetActive(false);
    }
    public void RateUS()
    {
        buttontap.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.storygame");
    }
    public void MoreGames()
    {
        buttontap.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
    }
    public void YesButton()
    {
        Application.Quit();
    }
    public void NoButton()
    {
        ExitPanel.SetActive(false);
    }
}
