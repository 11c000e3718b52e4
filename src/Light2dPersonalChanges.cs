/*
 * Reads the stored difficulty in `Start`. Level 3 hides this light, and any other level uses it to
 * index `difficult_Colors`.
 */
using UnityEngine;

public class Light2dPersonalChanges : MonoBehaviour {

	Light2D.LightSprite scr_LightSprite;

	public Color[] difficult_Colors;	

	// Use this for initialization
	void Awake () {
		scr_LightSprite = GetComponent<Light2D.LightSprite> ();
	}
	
	// Use this for initialization
	void Start () {
		int temp = PlayerPrefs.GetInt ("Diffical_lvl");
		if (temp == 3) {
			scr_LightSprite.gameObject.SetActive(false);
		} else {
			scr_LightSprite.Color = difficult_Colors [temp];
		}
	}
}
