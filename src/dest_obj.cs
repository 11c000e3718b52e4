using UnityEngine;

public class dest_obj : MonoBehaviour 
{
	public float timer_dest;
	[Header("Плавное исчезновение")]
	public bool fade_out;
	SpriteRenderer my_sprite; // спрайт искр при выстреле
	Color color_sparks_fire, color_sparks_no_fire;
	float timer_weapon_sparks;
	
	void Start () 
	{
		Destroy(gameObject,timer_dest);
		
		if(fade_out)
		{
			my_sprite = GetComponent<SpriteRenderer>();		
			color_sparks_fire    = my_sprite.color;
			color_sparks_no_fire = my_sprite.color;
			color_sparks_no_fire.a   = 0;
		}
	}
	
	void Update () 
	{
		if(fade_out)
		{
			// Alpha reaches zero after 30 s of fading, so an object destroyed sooner by timer_dest
			// is removed still partly visible.
			timer_weapon_sparks = timer_weapon_sparks < 1 ? timer_weapon_sparks += Time.deltaTime / 30 : 1;
			my_sprite.color     = Color.Lerp(color_sparks_fire,color_sparks_no_fire, timer_weapon_sparks);
		}
	}
}
