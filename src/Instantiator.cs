using UnityEngine;
//Este script es una especie de base de lanzamiento 
public class Instantiator : MonoBehaviour {

	private GameManager GM;

	public static int cantlvl;
	public static int page;



	
	private SaveProgressManager SaveManager;

	private AdManager ads;


	// Use this for initialization
	void Awake () {


		SaveManager = SaveProgressManager.Instance;
		ads = AdManager.Instance;

		// Each check by name or tag keeps a second copy from being made when returning to this
		// scene.
		if (GameObject.FindGameObjectWithTag ("SoundManager") == null) {
			GameObject go = (GameObject)Instantiate (Resources.Load ("SoundManager", typeof(GameObject)));
			go.name = "SoundManager";
		}

		//El Scenesmanager guarda algunos datos sobre los stages, discos y participa en el cambio de escenas.
		if (GameObject.Find ("ScenesManager") == null) { 
			GameObject go = (GameObject)Instantiate (Resources.Load ("ScenesManager", typeof(GameObject)));
			go.name = "ScenesManager";
		}


		if (GameObject.Find ("CanvasLoading") == null) {
			GameObject go = (GameObject)Instantiate (Resources.Load ("CanvasLoading", typeof(GameObject)));
			go.name = "CanvasLoading";
		}

		GM = GameManager.Instance;
	
	}

	void Start(){
	
	}


	// Update is called once per frame
	void Update () {
	
	}
}
