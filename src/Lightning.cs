/*
 * Blinks a group of mesh renderers in one of two modes. In lightning mode, `Update` runs a cycle
 * of times measured from the cycle start; at each time it fires a burst of quick flashes. In lamp
 * mode, the light stays lit for a random time, goes dark for a random time, then relights, and the
 * next lit period starts from there. `isCanBlink` only stops a new dark period from starting.
 * `Lightning_enabled` switches on an id, and the coroutines call it back to chain the steps.
 */
using UnityEngine;
using System.Collections;

public class Lightning : MonoBehaviour {

	public enum modes{isLightning, isLamp};
	public modes mode;
	public float[] time_blink_light;
	public MeshRenderer[] lightning_light;
	public bool isCanBlink;

	[Header ("isLamp")]
	public float minTime_enabled;
	public float maxTime_enabled;
	public float minTime_disabled;
	public float maxTime_disabled;
	private float timer_first;
	private float timer;
	private int state;
	private int count_lightning;
	private int count_lightning_ready;

	void Awake () {
		isCanBlink = true;
	}

	// Use this for initialization
	void Start () {
		state = 0;
		if (mode == modes.isLightning) {
			for (int i = 0; i < lightning_light.Length; i++) {
				lightning_light [i].enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (mode == modes.isLightning) {
			// With times {1,3,5}, bursts fire at 1 s and 3 s; reaching 5 s starts no burst and
			// resets the cycle to begin again from that moment.
			if (state == 0) {
				timer_first = Time.time;
				timer = timer_first + time_blink_light [state];
				state = 1;
			}
			if (timer < Time.time) {
				if (state < time_blink_light.Length) {
					Lightning_enabled (0);
					timer = timer_first + time_blink_light [state];
				}
				state++;
				if (state > time_blink_light.Length) {
					state = 0;
				}
			}
		}

		if (mode == modes.isLamp) {

			if (isCanBlink) {
				if (state == 0) {
					timer = Time.time + Random.Range (minTime_enabled, maxTime_enabled);
					state = 1;
				}
				// state waits at 2 while the lamp is dark and goes back to 0 when it is lit again,
				// so the next on-time is measured from then.
				if (state == 1 && timer < Time.time) {
					Lightning_enabled (4);
					state = 2;
				}
			}
		}

	}

	void Lightning_enabled(int id_state){

		if (id_state == 0) {
			// The integer Range excludes 7, so a burst has 2 to 6 flashes.
			count_lightning = Random.Range (2, 7);
			StartCoroutine("light_enable", Random.Range(0.02f, 0.15f));
			StartCoroutine("light_disable", 0.01f);
		}

		if (id_state == 1) {
			for (int i = 0; i < lightning_light.Length; i++) {
				lightning_light [i].enabled = true;
			}

			// Counts the flashes of the current burst. The chain stops and the counter resets once
			// it reaches count_lightning.
			count_lightning_ready++;

			if (count_lightning > count_lightning_ready) {
				StartCoroutine ("light_enable", Random.Range (0.02f, 0.15f));
			}

			if (count_lightning <= count_lightning_ready) {
				count_lightning_ready = 0;
			}

			// Each flash lasts 0.01 s before id 2 switches the renderers off again.
			StartCoroutine ("light_disable", 0.01f);
		}

		if (id_state == 2) {
			for (int i = 0; i < lightning_light.Length; i++) {
				lightning_light [i].enabled = false;
			}
		}

		if (id_state == 3) {
			for (int i = 0; i < lightning_light.Length; i++) {
				lightning_light [i].enabled = true;
			}
			// Relighting the lamp resets state to 0, so Update schedules a new lit period.
			state = 0;
		}

		if (id_state == 4) {
			for (int i = 0; i < lightning_light.Length; i++) {
				lightning_light [i].enabled = false;
			}

			// The dark period is random, and light_enable then relights the lamp through id 3.
			StartCoroutine("light_enable", Random.Range(minTime_disabled, maxTime_disabled));

		}

	}


	IEnumerator light_enable(float t){
		yield return new WaitForSeconds (t);
		if (mode == modes.isLightning) {
			Lightning_enabled (1);
		}

		if (mode == modes.isLamp) {
			Lightning_enabled (3);
		}
	}
	IEnumerator light_disable(float t){
		yield return new WaitForSeconds (t);
		Lightning_enabled (2);
	}


}
