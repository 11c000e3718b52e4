/*
 * The camera jitters in alternating phases. first waits time_pause and turns shaking on, second
 * waits time_shake and turns it off, and each starts the other, so the cycle never ends.
 * LateUpdate eases the camera toward a random offset while shaking, and back to its starting
 * height otherwise.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {
    Transform Camera_tr;

    Vector3 newPosition;
    Vector3 oldPosition;

    bool isCanShake = false;

    public float time_pause;
    public float time_shake;

    public float range_min;
    public float range_max;

	// Use this for initialization
	void Start () {
        Camera_tr = transform;
        oldPosition = Camera_tr.position;

        StartCoroutine("first", time_pause);
    }

    // Update is called once per frame
    void LateUpdate() {
        if (isCanShake) {
            // Vertical jitter is a third of horizontal: with range −0.3 to 0.3 the y offset stays
            // within ±0.1.
            newPosition = new Vector3(Camera_tr.position.x + Random.Range(range_min, range_max), 
                Camera_tr.position.y + Random.Range(range_min, range_max)/3, Camera_tr.position.z);
        } else {
            // Only y returns to the start height; x stays wherever the shake left it.
            newPosition = new Vector3(Camera_tr.position.x, oldPosition.y, Camera_tr.position.z);
        }

        Camera_tr.position = Vector3.Lerp(Camera_tr.position, newPosition, Time.deltaTime*2);
    }

    IEnumerator first(float t) {
        yield return new WaitForSeconds(t);
        isCanShake = true;
        StartCoroutine("second", time_shake);
    }

    IEnumerator second(float t) {
        yield return new WaitForSeconds(t);
        isCanShake = false;
        StartCoroutine("first", time_pause);
    }
}
