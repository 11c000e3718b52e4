using UnityEngine;

/// <summary>
/// Holds no state and does nothing. It works only as a marker component.
/// </summary>
public class Broken_shelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
