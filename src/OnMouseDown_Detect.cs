/*
 * Logs a message each time this object's collider is clicked.
 */
using UnityEngine;

public class OnMouseDown_Detect : MonoBehaviour {
	void OnMouseDown(){
		Debug.Log ("Clicked");
	}
}
