/*
 * A timed bomb. Update counts down a 3 s fuse, plays the explosion sound as the timer passes 1.4
 * s, then detonates once. Detonation sends ApplyDamage with damage to every layerMask collider
 * within radius, shows the shared splash image and removes the bomb 5 s later.
 */
using UnityEngine;

public class super_bomb : MonoBehaviour {
	public LayerMask layerMask;

	private bool active_bomb;
    public int radius;
    public int damage;
    private float timer_active_bomb = 3;
    AudioSource audio_exp;
    GameObject splash;

	Collider2D col;
	SpriteRenderer spriteRenderer;

    
	// Use this for initialization
	void Start () {
        audio_exp = this.gameObject.GetComponent<AudioSource>();
        splash = GameObject.Find("Main Camera").GetComponent<UI_element>().image_splash.gameObject;

		col = GetComponent<Collider2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();

        // Each bomb's Start hides the splash image shared through UI_element.
        splash.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // This runs before the countdown, so detonation happens the frame after the timer reaches
        // zero; active_bomb keeps it from running again.
        if (timer_active_bomb <= 0 & !active_bomb) 
		{
			active_bomb = true;
            splash.SetActive(true);

			Destroy(gameObject, 5);

            col.enabled = false;
            spriteRenderer.enabled = false;

            Debug.Log("Super Bomb");
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);
            foreach (var c in cols)
            {
                if (c != null) {
                    c.SendMessage("ApplyDamage", damage);
                }
            }
        }
        
        // The sound check below uses the decremented timer. Going from 1.41 to 1.39 with deltaTime
        // 0.02 passes the test, because 1.39 ≤ 1.4 and 1.39 + 0.02 > 1.4.
        if (timer_active_bomb > 0 & !active_bomb) { timer_active_bomb -= Time.deltaTime; }

        //звук
        if (timer_active_bomb <= 1.4f && timer_active_bomb + Time.deltaTime > 1.4f) audio_exp.Play();
    }
}
