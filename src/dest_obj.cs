/*
 * Destroys its object after timer_dest seconds and, when fade_out is set, lowers the sprite's
 * alpha toward zero in the meantime.
 */
using UnityEngine;

public class dest_obj : MonoBehaviour 
{
	public float timer_dest;
	[Header("Плавное исчезновение")]
	public bool fade_out;
	SpriteRenderer my_sprite; // спрайт, который плавно исчезает
	Color color_start, color_faded;
	float timer_fade;
	
	void Start () 
	{
		Destroy(gameObject,timer_dest);
		
		if(fade_out)
		{
			my_sprite = GetComponent<SpriteRenderer>();		
			color_start    = my_sprite.color;
			color_faded = my_sprite.color;
			color_faded.a   = 0;
		}
	}
	
	void Update () 
	{
		if(fade_out)
		{
			// A full fade takes 30 s, so with timer_dest of 10 the object is removed at two thirds
			// of its starting alpha.
			timer_fade = timer_fade < 1 ? timer_fade += Time.deltaTime / 30 : 1;
			my_sprite.color     = Color.Lerp(color_start,color_faded, timer_fade);
		}
	}
}
