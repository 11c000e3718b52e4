using UnityEngine;

public class molotov : MonoBehaviour {

	public GameObject fire;
	public int demage_sec;
	private bool active_molotov = false;
	public GameObject[] tarjet;
	private int sum_arr = 0;
	private float timer_damage;
	private AudioSource audio_fire;

	void Start () {
		// Start replaces the array with ten empty entries, and sum_arr marks the next free one.
		// Zombies after the tenth are not recorded.
		tarjet = new GameObject[10];
		timer_damage = 0.5f;
		active_molotov = false;
		audio_fire = gameObject.GetComponent<AudioSource>();
	}

	void Update () {
		if(GetComponent<Rigidbody2D>().velocity.magnitude < 1)
			active_molotov = true;

		// The visible sprite guards against repeats: hiding it keeps later frames from replaying
		// the audio, spawning more fire or rescheduling destruction.
		if(active_molotov & gameObject.GetComponent<SpriteRenderer>().enabled)
		{
			audio_fire.Play();
			gameObject.GetComponent<CircleCollider2D>().radius = 2.85f;
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
			Destroy(gameObject, 6);
			Instantiate(fire, new Vector3(transform.position.x,transform.position.y,-1), transform.rotation);
		}

		if(timer_damage <= 0)
		{
			for(int i = 0; i < tarjet.Length; i++)
			{
				if(tarjet[i] != null && tarjet[i].GetComponent<zombie>() != null)
					tarjet[i].SendMessage("ApplyDamage", demage_sec);
			}
			timer_damage = 0.5f;
		}
		else timer_damage -= Time.deltaTime;

	}

	void OnTriggerEnter2D(Collider2D col) {
		if(!active_molotov)
		 {
			if(col.tag == "wall" | col.tag == "metal" | col.tag == "wood" | col.tag == "zombie")
				active_molotov = true;
			// Windows take damage but do not ignite the bottle, and only before it has ignited.
			if(col.tag == "window") 
				col.SendMessage("ApplyDamage", 1);
		}

		// Zombies are recorded both before and after ignition, and a zombie that enters again
		// takes another entry.
		if(col.tag == "zombie" && sum_arr < tarjet.Length)
		{
			tarjet[sum_arr] = col.gameObject;
			sum_arr++;
		}
	}

}
