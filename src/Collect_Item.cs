/*
 * Clicking the object reports it to the main camera's Collected_item handler.
 */
using UnityEngine;

public class Collect_Item : MonoBehaviour {
	public Collection_item_types type;

	void OnMouseDown() {
        Camera.main.SendMessage("Collected_item", this);
	}
}
