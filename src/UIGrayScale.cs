using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out the Image on this object (a locked chapter cover) and gives it back its own colour.
/// </summary>
public class UIGrayScale : MonoBehaviour {

	public Color grayColor = new Color (0.5f, 0.5f, 0.5f);

	Image image;
	Color ownColor;

	public void SetGrayScale (bool grayScale) {
		// The own colour is taken on the first call, before any grey is applied.
		if (image == null) {
			image = GetComponent<Image> ();
			ownColor = image.color;
		}
		if (grayScale) {
			image.color = new Color (grayColor.r, grayColor.g, grayColor.b, ownColor.a);
		} else {
			image.color = ownColor;
		}
	}
}
