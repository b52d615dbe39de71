/*
 * Exposes the scene's PlatformsUnloqued through static members backed by the most recently
 * awakened instance, so Inst stays null until some Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LevelManager : MonoBehaviour {


	public static LevelManager Inst;

	[SerializeField]
	private PlatformsUnloqued _PlatformsUnloqued;

	public static PlatformsUnloqued GetPlatformsUnloqued {
		get { return Inst._PlatformsUnloqued; }	
	}

	public static void SetPlataformsUnlocked(PlatformsUnloqued pu){
		Inst._PlatformsUnloqued = pu;
	}

	void Awake () {
		Inst = this;
	}

	void Update () {
	
	}


}
