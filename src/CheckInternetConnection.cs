/*
 * Keeps the store buttons and an ad-reward button in step with network reachability. Start sets
 * the ad button once. Update then checks every frame: while any network is reachable the store
 * buttons are clickable and shown in full colour, and while none is they are disabled and greyed
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckInternetConnection : MonoBehaviour {
	public GameObject[] buttonsStore;
	public GameObject adReward;
	private Color active = new Color(1f,1f,1f);
	/// <summary>
	/// Store buttons are dimmed by tinting every child Image with this colour rather than being
	/// hidden; GetComponentsInChildren also returns the button's own Image.
	/// </summary>
	private Color inactive = new Color(0.3f,0.3f,0.3f);

	// Use this for initialization
	void Start () {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			adReward.GetComponent<Button> ().interactable = true;
			adReward.GetComponent<Image> ().color = active;
		} else {
			adReward.GetComponent<Button> ().interactable = false;
			adReward.GetComponent<Image> ().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			foreach (GameObject element in buttonsStore) {
				element.GetComponent<Button> ().interactable = true;
				foreach (Image image in element.GetComponentsInChildren<Image>()) {
					image.color = active;
				}
			}
			adReward.GetComponent<Image> ().enabled = true;
		} else if(Application.internetReachability == NetworkReachability.NotReachable)	{
			foreach (GameObject element in buttonsStore) {
				element.GetComponent<Button> ().interactable = false;
				foreach (Image image in element.GetComponentsInChildren<Image>()) {
					image.color = inactive;
				}
				adReward.GetComponent<Button> ().interactable = false;
				adReward.GetComponent<Image> ().enabled = false;
			}
		}
	}
}
