/*
 * Plays a two-panel transition around an asynchronous scene load, driven by a state delegate that
 * Update calls every frame. LoadScene records the target scene, shows the panels and freezes game
 * time. EnterScene slides the panels in, BeginLoad starts the load and Load spins an indicator
 * until it finishes. OpenPanel then slides the panels out and returns to Nothing. The object
 * survives scene loads and is reached through the lazily created Instance property.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LoadingProgress : MonoBehaviour {
	private delegate void StateDelegate();
	private string scenename = string.Empty;
	private GameObject progress;
	/// <summary>
	/// openBool and closeBool alternate so that the close sound and the open sound each play once
	/// per transition.
	/// </summary>
	private bool openBool = false;
	private bool closeBool = true;

	private static LoadingProgress _instance = null;

	private AsyncOperation asyncScene;

	//canvas
	private GameObject ll;
	private GameObject rl;

	private StateDelegate executeState = null;
	/// <summary>
	/// Timing uses realtimeSinceStartup rather than scaled time because LoadScene sets
	/// Time.timeScale to 0; a prevTime of 0 marks the first frame of a slide.
	/// </summary>
	private float actualTime = 0;
	private float prevTime = 0;
	private float timeLapsed = 0;

	void Awake() {
		DontDestroyOnLoad (this);
		ll = gameObject.transform.FindChild ("LoadingPanelLeft").gameObject;
		rl = gameObject.transform.FindChild ("LoadingPanelRight").gameObject;
		progress = rl.transform.FindChild ("LoadingProgress").gameObject;
	}

	void Start() {
		executeState = Nothing;
	}

	void Nothing(){
		prevTime = 0;
		timeLapsed = 0;
	}

	void EnterScene() {
		if (closeBool) {
			SoundManager.mySM.playCloseLoadSound ();
			closeBool = false;
			openBool = true;
		} 
		if (prevTime == 0) {
			prevTime = Time.realtimeSinceStartup;
		} else {
			prevTime = actualTime;
		}
		actualTime = Time.realtimeSinceStartup;
		// Progress runs 1.5 times as fast as real time, so a slide takes about 0.67 s; for
		// example, after 0.4 s timeLapsed is 0.6 and the left panel sits at -400. Lerp clamps past
		// 1.
		timeLapsed += (actualTime - prevTime) * 1.5f;
		ll.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp(new Vector2(-1000, 0), new Vector2(0, 0), timeLapsed);
		rl.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp(new Vector2(1000, 0), new Vector2(0, 0), timeLapsed);
		// The panels only meet once Lerp has clamped, with both at (0,0); they are then nudged 0.3
		// units apart before the load begins.
		if (ll.GetComponent<RectTransform> ().anchoredPosition == rl.GetComponent<RectTransform> ().anchoredPosition) {
			ll.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0.3f, 0);
			rl.GetComponent<RectTransform> ().anchoredPosition = new Vector2(-0.3f, 0);
			executeState = BeginLoad;
		}
	}

	void BeginLoad(){
		Resources.UnloadUnusedAssets ();
		asyncScene = SceneManager.LoadSceneAsync (scenename);
		StartCoroutine(StartSceneLoad());
		executeState = Load;
		GameManager._instance.waitPhase = true;
	}

	void Load(){
		if (asyncScene.isDone) {
			prevTime = 0;
			timeLapsed = 0;
			// Game time resumes once the new scene is ready, and the timers are cleared for the
			// opening slide.
			Time.timeScale = 1;
			executeState = OpenPanel;
		} else {
			progress.transform.Rotate(Vector3.forward, -Time.unscaledDeltaTime*60);
		}
	}

	void OpenPanel() {
		if (openBool) {
			SoundManager.mySM.playOpenLoadSound ();
			openBool = false;
			closeBool = true;
		}
		if (prevTime == 0) {
			prevTime = Time.realtimeSinceStartup;
		} else {
			prevTime = actualTime;
		}
		actualTime = Time.realtimeSinceStartup;
		timeLapsed += (actualTime - prevTime) * 1.5f;
		ll.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp(new Vector2(0, 0), new Vector2(-1000, 0), timeLapsed);
		rl.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp(new Vector2(0, 0), new Vector2(1000, 0), timeLapsed);
		if (timeLapsed >= 1f) {
			ll.SetActive (false);
			rl.SetActive (false);
			executeState = Nothing;
		}
	}

	void Update(){
		executeState ();
	}

	IEnumerator StartSceneLoad() {
		yield return asyncScene;
	}

	/// <summary>
	/// Uses an existing LoadingProgress if one is found, otherwise instantiates the CanvasLoading
	/// prefab, whose Awake keeps it across scene loads.
	/// </summary>
	public static LoadingProgress Instance {
		get{
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(LoadingProgress)) as LoadingProgress;
				if (_instance == null){
					var go = (GameObject)Instantiate (Resources.Load ("CanvasLoading", typeof(GameObject)));
					go.name = "CanvasLoading";
					_instance = go.GetComponent<LoadingProgress>();
				}
			}
			return _instance;
		}
	}

	public void LoadScene(string name) {
		scenename = name;

		ll.SetActive (true);
		rl.SetActive (true);

		GameManager._instance.Translate(rl.GetComponentInChildren<Text>(),0,false);

		executeState = EnterScene;
		Time.timeScale = 0;
	}

}
