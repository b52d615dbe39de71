using UnityEngine;

public class ScenesManager : MonoBehaviour 
{
   /// <summary>
   /// Holds the level files of one chapter. Unity's inspector can show nested arrays only through a
   /// serializable wrapper like this.
   /// </summary>
   [System.Serializable] public class ScenesListForChapter
  {
      public TextAsset[] sceneList;
  }
   public ScenesListForChapter[] ChapterScenes;

   public static ScenesManager mySM;
	
	// Use this for initialization
	void Start () 
	{
        // The object persists across scene loads, and mySM is reassigned on every Start. A second
        // instance in a later scene would take over the static reference.
        DontDestroyOnLoad(gameObject);
        mySM = this;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}


}
