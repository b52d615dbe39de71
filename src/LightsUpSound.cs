/*
 * Provides handlers for UI or animation events. Two of them forward to the sound manager
 * singleton. The third refreshes the options menu: when the options window and flag exist, it
 * translates the menu labels through the game manager and has the HUD redraw the selected flag. It
 * then shows each sound and music toggle's "Inactive" overlay exactly when that channel is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightsUpSound : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void playSoundLightsUp()
    {
        SoundManager.mySM.playSwitchLightSound();
    }

    public void playStartMenuMusic()
    {
        SoundManager.mySM.playMenuMusic();
    }

    public void translateOptionsMenu()
    {
        // Only these two objects are checked. The other labels and the HUD are looked up without
        // null checks, so they must exist whenever the options window does.
        if (GameObject.Find("OptionsWindow_t") != null && GameObject.Find("Flag") != null)
        {
            GameManager._instance.Translate(GameObject.Find("OptionsWindow_t").GetComponent<Text>(), 0);
            GameManager._instance.Translate(GameObject.Find("OptionsLanguage_t").GetComponent<Text>(), 0);
			GameManager._instance.Translate(GameObject.Find("OptionsCredits_t").GetComponent<Text>(), 0);
            GameManager._instance.Translate(GameObject.Find("Start_t").GetComponent<Text>(), 0);
			GameManager._instance.Translate(GameObject.Find("Options_t").GetComponent<Text>(), 0);

            GameObject.Find("HUD").GetComponent<HUD>().selectFlag();
        }

        // The overlay is a child named "Inactive", so it is hidden while the channel is on and
        // shown while it is off.
        if (GameManager._instance.FXActive)
        {
            GameObject soundSetActive = GameObject.Find("SoundSet");
            soundSetActive.transform.Find("Inactive").gameObject.SetActive(false);
        }
        else
        {
            GameObject soundSetActive = GameObject.Find("SoundSet");
            soundSetActive.transform.Find("Inactive").gameObject.SetActive(true);
        }

        if (GameManager._instance.MUSICActive)
        {
            GameObject musicSetActive = GameObject.Find("MusicSet");
            musicSetActive.transform.Find("Inactive").gameObject.SetActive(false);
        }
        else
        {
            GameObject musicSetActive = GameObject.Find("MusicSet");
            musicSetActive.transform.Find("Inactive").gameObject.SetActive(true);
        }

    }




}
