using UnityEngine;
using System.Collections;

/// <summary>
/// Endlessly fades a GUITexture colour toward random mid-grey tints. Each step takes smoothness
/// seconds.
/// </summary>
public class MenuColorChange : MonoBehaviour {

	private GUITexture gt; 
	private float duration = 1f; 
	private float smoothness = 0.02f; // Determines the smoothness of the lerp. Smaller value is smoother. Really it determines the time between updates
	
	private Color newColor; // The color the gui texture will lerp to
	private float progress; // This float will serve as the 3rd parameter of the lerp function
	private Color firstColor; // This color is the color the gui texture will lerp when the scene is loaded.
	private Color tempColor;

	// Use this for initialization
	void Start () {
	
		firstColor = new Color(0.082f, 0.082f, 0.082f, 1f);
		gt = gameObject.GetComponent<GUITexture>(); // Set the gt variable to the gui texture component of the game object your script is attached to.
		StartCoroutine("LerpColor"); // Start the lerp coroutine.
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	
	IEnumerator LerpColor() // This coroutine will lerp the gui textures color
	{
		progress = 0; // reset progress to 0
		// 0.02 / 1 gives 0.02 per step, about 50 steps or 1 second per fade.
		float increment = smoothness/duration; // The amount of change to apply.
		tempColor = new Color(Random.Range(0.3f,0.6f), Random.Range(0.3f,0.6f), Random.Range(0.3f,0.6f),1f);
		while(progress < 1)
		{
			
			newColor = Color.Lerp(firstColor, tempColor, progress); // We set the lerp function parameters and the return value is stored in our new Color variable
			gt.color = newColor; //We set the gui texture color to our new color.
			progress += increment; //We increment our progress variable using the smoothness variable 
			// Starting the next fade from the colour just shown keeps the change seamless, and
			// progress never stays at 1, so the loop never ends.
			if (progress >= 1) {
				progress = 0; // reset progress to 0
				tempColor = new Color(Random.Range(0.3f,0.6f), Random.Range(0.3f,0.6f), Random.Range(0.3f,0.6f),1f);
				firstColor = newColor;
			}
			yield return new WaitForSeconds(smoothness);
			
		}
	}
}
