/*
 * Plays a timed logo animation after the engine's splash screen unless GameManager marks it as
 * already shown. From one second it plays a sound and swaps frames, and at three seconds it
 * enables the start menu Animator, sets that mark and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenEldeDor : MonoBehaviour {

    float timmer;
    float timmerSwap;
    int imageCount;
    float WaitTime = 3;
    float waitSwapImage = 0.03f;
    bool playSoundLogo = true;

    public Sprite[] spriteList;
    public GameObject logo;

    // Use this for initialization
    void Start () 
	{
		if(GameManager._instance.loadedSplashScreen)
		{
			Destroy(gameObject);
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Application.isShowingSplashScreen == false)
        {
            timmer += Time.deltaTime;

            if ((imageCount < 13) && (timmer >= 1))
            {
                if (playSoundLogo == true)
                {
                    playSoundLogo = false;
                    SoundManager.mySM.playLogoSound();
                }

                timmerSwap += Time.deltaTime;

                if (timmerSwap >= waitSwapImage)
                {
                    // The count rises before indexing, so frames 1 to 13 are shown and spriteList
                    // needs at least 14 entries; at most one swap happens per Update.
                    imageCount++;
                    logo.GetComponent<Image>().overrideSprite = spriteList[imageCount];
                    timmerSwap = 0;
                } 
            }
            
         
            if (timmer >= WaitTime)
            {
                GameObject.Find("CanvasStartMenu").GetComponent<Animator>().enabled = true;
				GameManager._instance.loadedSplashScreen = true;
                Destroy(gameObject);
            }
        }
	}
}
