/*
 * Tappable platform that cycles its colour on each tap and blinks through three sprite frames of
 * that colour. Start records the starting colour and shows frame 1. Update advances the frame
 * every changeLightSprite seconds for non-grey colours, and calls onTouchUp when a touch that
 * began on this platform ends on it. onTouchUp steps white, blue, red, yellow and back to white,
 * cut short by LevelManager's unlocked set, unless sliding, paused or waiting blocks it. Reset
 * restores the start colour, its frame 1 sprite and any mover's position.
 */
using UnityEngine;

public class Plataform : MonoBehaviour
{

		/// <summary>
		/// Declaration order matters: onTouchUp steps colours with currentColor + 1, so white,
		/// blue, red and yellow must stay consecutive.
		/// </summary>
		public enum PlataformColor
		{
				white,
				blue,
				red,
				yellow,
				grey
		};
		
		public bool plataformForTutorial = false;
		public Sprite yellowMaterial1;
		public Sprite blueMaterial1;
		public Sprite redMaterial1;
		public Sprite whiteMaterial1;
		public Sprite greyMaterial;

		public Sprite yellowMaterial2;
		public Sprite blueMaterial2;
		public Sprite redMaterial2;
		public Sprite whiteMaterial2;

		public Sprite yellowMaterial3;
		public Sprite blueMaterial3;
		public Sprite redMaterial3;
		public Sprite whiteMaterial3;

		Animation anim;

		/// <summary>
		/// Seconds each blink frame stays on screen.
		/// </summary>
		public float changeLightSprite = 1.0f;
		float timmer = 0;

		GameObject plataformFBX;

		public PlataformColor currentColor = PlataformColor.white;
		/// <summary>
		/// Blink frame, cycling 1, 2, 3.
		/// </summary>
		int changeSprite = 1;
		SlidingTouch slideScript;
		PlataformColor startColor;

		/// <summary>
		/// Set when a touch begins on this platform and cleared when any touch ends, so only a
		/// press that started here can trigger onTouchUp.
		/// </summary>
		bool _touchedPlataform;

		// Use this for initialization
		void Start ()
		{
				startColor = currentColor;
				
				slideScript = this.gameObject.GetComponent<SlidingTouch> ();
				
				
				// Needs a child named PlataformSprite carrying a SpriteRenderer and an Animation;
				// Find returns null without it and the next line throws.
				Transform plataformTransform = this.transform.Find ("PlataformSprite");
				plataformFBX = plataformTransform.gameObject;
				anim = plataformFBX.GetComponent<Animation> ();
				
				
				if (currentColor == PlataformColor.white) {
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = whiteMaterial1;
				} else if (currentColor == PlataformColor.grey) {
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = greyMaterial;
				} else if (currentColor == PlataformColor.red) {
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = redMaterial1;
				} else if (currentColor == PlataformColor.blue) {
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = blueMaterial1;
				} else if (currentColor == PlataformColor.yellow) {
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = yellowMaterial1;
				} 
				
		}

		public PlataformColor GetCurrentColor ()
		{
				return currentColor;
		}

		public void Reset ()
		{
				// Shows frame 1 of the start colour but keeps changeSprite and timmer, so blinking
				// resumes from the old frame count.
				currentColor = startColor;
				switch (currentColor) {
				case PlataformColor.white:
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = whiteMaterial1;
						break;
				case PlataformColor.blue:
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = blueMaterial1;
						break;
				case PlataformColor.red:
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = redMaterial1;
						break;
				case PlataformColor.yellow:
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = yellowMaterial1;
						break;
				case PlataformColor.grey:
						plataformFBX.GetComponent<SpriteRenderer> ().sprite = greyMaterial;
						break;
				}
				MoveObject moveObject = this.gameObject.GetComponent<MoveObject> ();
				if (moveObject != null) {
						moveObject.resetPosition ();	
				}
				
				// This local hides the field but fetches the same component.
				SlidingTouch slideScript = this.gameObject.GetComponent<SlidingTouch> ();
				if (slideScript != null) {
						slideScript.resetPosition ();	
				}
		}

		public string GetCurrentColorString ()
		{
				if (currentColor == PlataformColor.white) {
						return "white";
				} else if (currentColor == PlataformColor.grey) {
						return "grey";
				} else if (currentColor == PlataformColor.red) {
						return "red";
				} else if (currentColor == PlataformColor.blue) {
						return "blue";
				} else if (currentColor == PlataformColor.yellow) {
						return "yellow";
				} 
				// Reached only for a value outside the five named colours.
				return string.Empty;
		}

		public void SetCurrentColorString (string colorStr)
		{
				// Matching is exact and case-sensitive; an unknown string leaves the colour
				// unchanged, and a null one throws on Equals.
				if (colorStr.Equals ("white")) {
						currentColor = PlataformColor.white;
				} else if (colorStr.Equals ("grey")) {
						currentColor = PlataformColor.grey;
				} else if (colorStr.Equals ("red")) {
						currentColor = PlataformColor.red;
				} else if (colorStr.Equals ("blue")) {
						currentColor = PlataformColor.blue;
				} else if (colorStr.Equals ("yellow")) {
						currentColor = PlataformColor.yellow;
				}
		}

		public void SetCurrentColor (PlataformColor col)
		{
				// Only the field changes; the sprite follows at the next blink frame, or, for
				// grey, on the next accepted tap.
				currentColor = col;
		}
		// Update is called once per frame
		void Update ()
		{

			  if(currentColor != PlataformColor.grey)
				{
					// Grey never blinks and its timer does not run.
					timmer += Time.deltaTime;
					if(timmer >= changeLightSprite)
					{
						// Wraps 1 to 2 to 3 to 1, e.g. (3 % 3) + 1 = 1.
						changeSprite = (changeSprite % 3) + 1;
						if(currentColor == PlataformColor.red)
						{
							if(changeSprite == 1)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = redMaterial1;					
							}else if(changeSprite == 2)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = redMaterial2;
							}else if(changeSprite == 3)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = redMaterial3;
							}
						}else if(currentColor == PlataformColor.blue)
						{
							if(changeSprite == 1)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = blueMaterial1;					
							}else if(changeSprite == 2)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = blueMaterial2;
							}else if(changeSprite == 3)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = blueMaterial3;
							}
						}else if(currentColor == PlataformColor.yellow)
						{
							if(changeSprite == 1)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = yellowMaterial1;					
							}else if(changeSprite == 2)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = yellowMaterial2;
							}else if(changeSprite == 3)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = yellowMaterial3;
							}
						}else if(currentColor == PlataformColor.white)
						{
							if(changeSprite == 1)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = whiteMaterial1;					
							}else if(changeSprite == 2)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = whiteMaterial2;
							}else if(changeSprite == 3)
							{
								plataformFBX.GetComponent<SpriteRenderer>().sprite = whiteMaterial3;
							}
						}
						// The timer restarts at 0 rather than keeping the excess, so a long frame
						// pushes back the next change.
						timmer = 0;
					}

				}



			// Touches are ignored while a StageClearObjects object exists.
			if (GameObject.Find("StageClearObjects") == null) {
			RaycastHit hit = new RaycastHit();
			for(int i = 0; i < Input.touchCount; ++i) {
				// An end is handled before a begin. An end anywhere clears the flag, and only one
				// whose raycast hits this platform counts as a tap.
				if (Input.GetTouch(i).phase.Equals(TouchPhase.Ended) && _touchedPlataform) {
					_touchedPlataform = false;
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if(Physics.Raycast(ray,out hit)) {
						if (hit.transform != null && hit.transform.gameObject == gameObject){
							hit.transform.gameObject.GetComponent<Plataform>().onTouchUp();
						}
					}
				}else if(Input.GetTouch(i).phase.Equals(TouchPhase.Began))
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast(ray,out hit)) {
						if (hit.transform != null && hit.transform.gameObject == gameObject){
							_touchedPlataform = true;
						}
					}
				}
			}
		}
		}
		
		void onTouchUp ()	
		{
				bool allowChanceColor = true;
				if (slideScript != null) {      // este "if" es para dejar cambiar el color de la plataforma solo en el caso de que no se este moviendo
						// A tap is refused while the SlidingTouch is moving or has
						// cancelChangeColor set.
						allowChanceColor = (!slideScript.moving && !slideScript.cancelChangeColor);
				}

		       
				if (allowChanceColor && !GameManager.pause && !GameManager._instance.waitPhase) {
						// Si es gris la plataforma, que no suene
						if (currentColor != PlataformColor.grey) {
								SoundManager.mySM.playGSPlataformSound ();
						}

						switch (currentColor) {
						case PlataformColor.white:
								anim.Play ("ActivatePlataform");
								anim.Rewind ();
								// white + 1 is blue in the enum order.
								currentColor = currentColor + 1;
								plataformFBX.GetComponent<SpriteRenderer> ().sprite = blueMaterial1;
								break;
						case PlataformColor.blue:
								anim.Play ("ActivatePlataform");
								anim.Rewind ();
								// With only blue unlocked, blue goes back to white; otherwise it goes on
								// to red.
								if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.Blue) {
										currentColor = PlataformColor.white;
										plataformFBX.GetComponent<SpriteRenderer> ().sprite = whiteMaterial1;
								} else {
										currentColor = currentColor + 1;
										plataformFBX.GetComponent<SpriteRenderer> ().sprite = redMaterial1;
								}
								break;
						case PlataformColor.red:
								anim.Play ("ActivatePlataform");
								anim.Rewind ();
								// With all three colours unlocked, red goes on to yellow, and with
								// blue and red it wraps to white. Under any other unlocked state
								// red stays red, though the animation still plays.
								if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.BlueRedAndYellow) {
										currentColor = currentColor + 1;
										plataformFBX.GetComponent<SpriteRenderer> ().sprite = yellowMaterial1;
								}
								if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.BlueAndRed) {
										currentColor = PlataformColor.white;
										plataformFBX.GetComponent<SpriteRenderer> ().sprite = whiteMaterial1;
								}

								break;
						case PlataformColor.yellow:
								anim.Play ("ActivatePlataform");
								anim.Rewind ();
								// Yellow wraps to white only when all three colours are unlocked;
								// otherwise it stays yellow.
								if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.BlueRedAndYellow) {
										currentColor = PlataformColor.white;
										plataformFBX.GetComponent<SpriteRenderer> ().sprite = whiteMaterial1;
								}
								break;
						
						case PlataformColor.grey:
								// Grey never changes colour and plays no sound.
								plataformFBX.GetComponent<SpriteRenderer> ().sprite = greyMaterial;
								break;
				
						}
				}

				if(slideScript != null)
				{
					// Cleared after every touch-up, accepted or not, so a cancel blocks only a
					// single tap.
					slideScript.cancelChangeColor = false;
				}
		}


}
