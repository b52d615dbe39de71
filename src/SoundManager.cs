/*
 * Keeps one AudioSource for effects and voices and one for music, both found by child name in
 * Awake, and offers one public method per clip. The instance is stored in mySM and kept across
 * scene loads. Effects go through PlayOneShot so they can overlap, while music replaces the clip
 * on its source only when it changes. Awake must run before any play method, since both sources
 * are unset until then.
 */
using UnityEngine;

/// <summary>
/// Persistent audio player made once from the Resources prefab "SoundManager". Effects and voices
/// play on the AudioSource of the child "GameSounds", music on the one of "BackgroundMusic"; both
/// children are muted by name from GameManager.setSoundFX and setMusic.
/// </summary>
public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Holds the last instance to wake; null until an Awake has run.
	/// </summary>
	public static SoundManager mySM;

	//Sound effects
	public AudioClip buttonSound;
	public AudioClip buyCoinSound;
	public AudioClip closeLoadSound;
	public AudioClip openLoadSound;
	public AudioClip doorSound;
	public AudioClip enemyCatchSound;
	public AudioClip gSPlataformSound;
	public AudioClip keySound;
	public AudioClip logoSound;
	public AudioClip switchLightSound;
	public AudioClip fireworkLaunchSound;
	public AudioClip fireworkExplosionSound;
	public AudioClip stageClearDiscSound1;
	public AudioClip stageClearDiscSound2;
	public AudioClip stageClearDiscSound3;
	public AudioClip takeDiscSound1;
	public AudioClip takeDiscSound2;
	public AudioClip takeDiscSound3;

	//Voices
	public AudioClip rockoVoice1Clip;
	public AudioClip rockoVoice2Clip;
	public AudioClip rockoVoice3Clip;
	public AudioClip cindyVoice1Clip;
	public AudioClip cindyVoice2Clip;
	public AudioClip cindyVoice3Clip;
	public AudioClip butchVoice1Clip;
	public AudioClip butchVoice2Clip;
	public AudioClip butchVoice3Clip;
	public AudioClip ingridVoice1Clip;
	public AudioClip ingridVoice2Clip;
	public AudioClip ingridVoice3Clip;
	public AudioClip alvinVoice1Clip;
	public AudioClip alvinVoice2Clip;
	public AudioClip alvinVoice3Clip;
	public AudioClip roxyVoice1Clip;
	public AudioClip roxyVoice2Clip;
	public AudioClip roxyVoice3Clip;

	//Music
	public AudioClip menuMusic;
	public AudioClip chapter1Music;
	public AudioClip chapter2Music;
	public AudioClip chapter3Music;
	public AudioClip chapter4Music;

	/// <summary>
	/// Awake needs the children GameSounds and BackgroundMusic, each with an AudioSource; Awake
	/// fails on whichever one is missing.
	/// </summary>
	AudioSource gameSounds;
	AudioSource backgroundMusic;

	void Awake () {
		mySM = this;
		DontDestroyOnLoad (gameObject);
		gameSounds = transform.Find ("GameSounds").GetComponent<AudioSource> ();
		backgroundMusic = transform.Find ("BackgroundMusic").GetComponent<AudioSource> ();
	}

	void playSound (AudioClip clip) {
		// PlayOneShot leaves the source's clip alone, so effects and voices overlap on one source
		// and share its volume and mute.
		gameSounds.PlayOneShot (clip);
	}

	// The music is only restarted when it changes, so calling this every frame keeps it playing.
	void playMusic (AudioClip clip) {
		// For example, asking for chapter1Music while it plays does nothing. Asking for menuMusic
		// switches the clip and starts it from the beginning, and a stopped source restarts even
		// on the same clip.
		if (backgroundMusic.clip != clip || !backgroundMusic.isPlaying) {
			backgroundMusic.clip = clip;
			backgroundMusic.Play ();
		}
	}

	/// <summary>
	/// Gives callers the music source itself, so they can read or change it directly.
	/// </summary>
	public AudioSource getAudioSourceMusic () {
		return backgroundMusic;
	}

	//Pitch 1 is normal speed; the x2 button uses 1.5.
	public void changeSpeedMusic (float speed) {
		// The pitch stays on the source, so it outlasts playMusic switching clips until set again.
		// In Unity, pitch changes tempo and tone together.
		backgroundMusic.pitch = speed;
	}

	public void playMenuMusic () {
		playMusic (menuMusic);
	}

	//Chapters 1 to 4 of the chapter wheel.
	public void playChapterMusic (int chapter) {
		// Any other number, 5 included (the wheel has five chapters), matches no case and leaves
		// the current music playing.
		switch (chapter) {
		case 1:
			playMusic (chapter1Music);
			break;
		case 2:
			playMusic (chapter2Music);
			break;
		case 3:
			playMusic (chapter3Music);
			break;
		case 4:
			playMusic (chapter4Music);
			break;
		}
	}

	public void playButtonSound () {
		playSound (buttonSound);
	}

	public void playBuyCoin () {
		playSound (buyCoinSound);
	}

	public void playCloseLoadSound () {
		playSound (closeLoadSound);
	}

	public void playOpenLoadSound () {
		playSound (openLoadSound);
	}

	public void playDoorSound () {
		playSound (doorSound);
	}

	public void playEnemyCatchSound () {
		playSound (enemyCatchSound);
	}

	public void playGSPlataformSound () {
		playSound (gSPlataformSound);
	}

	public void playKeySound () {
		playSound (keySound);
	}

	public void playLogoSound () {
		playSound (logoSound);
	}

	public void playSwitchLightSound () {
		playSound (switchLightSound);
	}

	public void playFireworkLaunchSound () {
		playSound (fireworkLaunchSound);
	}

	public void playFireworkExplosionSound () {
		playSound (fireworkExplosionSound);
	}

	/// <summary>
	/// The numbered variants are separate clips; which one plays is up to the caller.
	/// </summary>
	public void playStageClearDiscSound1 () {
		playSound (stageClearDiscSound1);
	}

	public void playStageClearDiscSound2 () {
		playSound (stageClearDiscSound2);
	}

	public void playStageClearDiscSound3 () {
		playSound (stageClearDiscSound3);
	}

	public void playTakeDiscSound1 () {
		playSound (takeDiscSound1);
	}

	public void playTakeDiscSound2 () {
		playSound (takeDiscSound2);
	}

	public void playTakeDiscSound3 () {
		playSound (takeDiscSound3);
	}

	/// <summary>
	/// Voices use the effects source, so they overlap effects and never interrupt the music.
	/// </summary>
	public void rockoVoice1 () {
		playSound (rockoVoice1Clip);
	}

	public void rockoVoice2 () {
		playSound (rockoVoice2Clip);
	}

	public void rockoVoice3 () {
		playSound (rockoVoice3Clip);
	}

	public void cindyVoice1 () {
		playSound (cindyVoice1Clip);
	}

	public void cindyVoice2 () {
		playSound (cindyVoice2Clip);
	}

	public void cindyVoice3 () {
		playSound (cindyVoice3Clip);
	}

	public void butchVoice1 () {
		playSound (butchVoice1Clip);
	}

	public void butchVoice2 () {
		playSound (butchVoice2Clip);
	}

	public void butchVoice3 () {
		playSound (butchVoice3Clip);
	}

	public void ingridVoice1 () {
		playSound (ingridVoice1Clip);
	}

	public void ingridVoice2 () {
		playSound (ingridVoice2Clip);
	}

	public void ingridVoice3 () {
		playSound (ingridVoice3Clip);
	}

	public void alvinVoice1 () {
		playSound (alvinVoice1Clip);
	}

	public void alvinVoice2 () {
		playSound (alvinVoice2Clip);
	}

	public void alvinVoice3 () {
		playSound (alvinVoice3Clip);
	}

	public void roxyVoice1 () {
		playSound (roxyVoice1Clip);
	}

	public void roxyVoice2 () {
		playSound (roxyVoice2Clip);
	}

	public void roxyVoice3 () {
		playSound (roxyVoice3Clip);
	}
}
