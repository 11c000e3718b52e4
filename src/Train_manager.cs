/*
 * Drives a train scene in two modes. In the in-train mode, `Update` eases `speed_Cur` toward
 * `speed_Max` or toward zero and moves the scenery left by that amount every frame. Objects that
 * pass the left limit wrap to the right limit. When the train nearly stops, the doors open once
 * and the train lamps stop starting new blinks. `Moving_State` starts or stops the motion; the E
 * and Q keys call it too. In the station mode, it only sets the train animator's "isCome" flag.
 */
using UnityEngine;
using System.Collections;

public class Train_manager : MonoBehaviour {

	public enum Train_State{inTrain, inStation};
	public Train_State mode;
	public float speed_Max;
	private float speed_Cur;
	public bool isMoving;
	public bool isCanOpenDoor;
	public Transform active_gameObject;
	public float active_speed;
	public Transform[] limit_points;
	public Transform[] moving_gameobjects;
	public Animator[] doors;
	public Lightning[] Train_Lights;

	[Header ("------- if Station ---------")]
	public Animator anim_train;
	// Use this for initialization
	void Start () {
		if (mode == Train_State.inTrain) {
			Moving_State(false);
			isCanOpenDoor = true;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (mode == Train_State.inTrain) {
			if (isMoving) {
				// Speeding up moves 0.3 × deltaTime of the gap per frame (about 0.5% at 60 fps),
				// and slowing down moves 2 × deltaTime (about 3%). Speed therefore drops much
				// faster than it rises.
				speed_Cur = Mathf.Lerp (speed_Cur, speed_Max, Time.deltaTime * 0.3f);
			} else {
				speed_Cur = Mathf.Lerp (speed_Cur, 0, Time.deltaTime * 2);
			}

			for (int i = 0; i < moving_gameobjects.Length; i++) {
				// The active object never wraps, so it drifts off to the left until it is hidden
				// and reset.
				if (moving_gameobjects [i] != active_gameObject) {
					if (moving_gameobjects [i].position.x < limit_points [0].position.x) {
						moving_gameobjects [i].position = new Vector3 (limit_points [1].position.x - speed_Cur, moving_gameobjects [i].position.y, moving_gameobjects [i].position.z);
					} else {
						moving_gameobjects [i].position = new Vector3 (moving_gameobjects [i].position.x - speed_Cur, moving_gameobjects [i].position.y, moving_gameobjects [i].position.z);
					}
				} else {
					moving_gameobjects [i].position = new Vector3 (moving_gameobjects [i].position.x - speed_Cur, moving_gameobjects [i].position.y, moving_gameobjects [i].position.z);
				}
			}

			// isCanOpenDoor makes this fire once per stop; Moving_State(false) sets it to true
			// again.
			if (speed_Cur < 0.01f & isCanOpenDoor == true) {
				Door_open (true);
				isCanOpenDoor = false;
				for (int i = 0; i < Train_Lights.Length; i++) {
					Train_Lights [i].isCanBlink = false;
				}
			}

			// Below active_speed, the active object is shown in place of moving_gameobjects[0].
			// Above it, the active object is hidden and placed back at the right limit.
			if (speed_Cur < active_speed) {
				active_gameObject.gameObject.SetActive (true);
				moving_gameobjects [0].gameObject.SetActive (false);
			} else {
				moving_gameobjects [0].gameObject.SetActive (true);
				active_gameObject.gameObject.SetActive (false);
				active_gameObject.position = new Vector3 (limit_points [1].position.x, active_gameObject.position.y, active_gameObject.position.z);
			}
		}

		if (Input.GetKeyDown (KeyCode.E)) {
			Moving_State (true);
		}
		if (Input.GetKeyDown (KeyCode.Q)) {
			Moving_State (false);
		}
	}

	public void Moving_State(bool isMov){
		if (mode == Train_State.inTrain) {
			if (isMov) {
				// The doors close first. Moving starts after 1 s and the lamps may blink again
				// after 4 s, unless a stop comes first.
				Door_open (false);
				StartCoroutine ("hold", 1);
				StartCoroutine ("hold_blink", 4);
			} else {
				// Stopping cancels any pending start and lamp re-enable, so a quick stop leaves
				// the train still.
				StopCoroutine ("hold");
				StopCoroutine ("hold_blink");
				isCanOpenDoor = true;
				isMoving = false;
			}
		} else if (mode == Train_State.inStation) {
			anim_train.SetBool ("isCome", isMov);
		}

	}

	IEnumerator hold(float time){
		yield return new WaitForSeconds (time);
		isMoving = true;
	}

	IEnumerator hold_blink(float time){
		yield return new WaitForSeconds (time);
		for (int i = 0; i < Train_Lights.Length; i++) {
			Train_Lights [i].isCanBlink = true;
		}
	}

	void Door_open(bool isOpen){
		for (int i = 0; i < doors.Length; i++) {
			doors [i].SetBool("isOpen", isOpen);
		}
	}

	public void Animator_Messsage(int i){
		// Id 0 closes the doors and id 1 opens them; any other id does nothing.
		if (i == 0) {
			Door_open (false);
		}
		if (i == 1) {
			Door_open (true);
		}
	}
}
