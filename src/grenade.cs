/*
 * Explodes a charge. Граната counts down 3 s, Взрыв goes off on its first Update, and Мина waits
 * for a trigger contact. The blast spawns effects and casts rays that leave decals and damage
 * breakable objects. It then hurts zombies and breakable objects in the radius, with less damage
 * at greater distance. active_grenade limits each object to one blast, and the object is destroyed
 * 2 s later.
 */
using UnityEngine;

[System.Serializable]
public class parametrs_mode
{
    [Header("Документов на уровне (всего)")]
    public  int  doc_level;
}

public class grenade : MonoBehaviour {

	// Ссылка на игровые объекты
	
	[Tooltip("Для райкастов осколков")]
	public LayerMask layerMask; // Для райкастов осколков
	public GameObject crater_exp;
	public GameObject start_ray_point;
	public GameObject explosion;
	public GameObject[] decalInst;
	
	// Служебные переменные
	
	float timer_explosion;
	int   id_decal;
	SpriteRenderer sprite_grenade;
	bool  active_grenade; // Определяет был ли совершен взрыв, возбудим каждый осклок
	Collider2D my_col;
	AudioSource audio_exp;
	
	// характеристики гранаты
	
    public  float radius_action = 3;
    public  float damage = 100;
	
	public int ray_count = 36;
	
	public enum weapon_type
	{
		Граната,
		Мина,
		Взрыв,
	}
	public weapon_type Type;

    void Start () 
	{
		if(Type == weapon_type.Взрыв)
		{
			timer_explosion = 0;
		}else{
			timer_explosion = 3;
		}
		active_grenade       = false;
		sprite_grenade       = GetComponent<SpriteRenderer>();
		my_col               = GetComponent<Collider2D>();
		audio_exp            = GetComponent<AudioSource>();
		
		
		// A Мина's circle collider becomes a trigger, so contacts reach OnTriggerEnter2D.
		if(Type == weapon_type.Мина)
		{
			gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
		}
	}

    void Update () 
	{
		if(timer_explosion <= 0 & !active_grenade)
		{
			// The grenade's own collider is switched off before the casts so they do not stop on
			// it.
			my_col.enabled = false;
			
			Instantiate(explosion, transform.position,Quaternion.identity);
			Instantiate(crater_exp,transform.position,Quaternion.identity);
			sprite_grenade.enabled = false;
			
			// The object lives 2 s more with its sprite hidden, which lets the explosion sound
			// play.
			Destroy(gameObject,2f);
			
			audio_exp.Play();
			//===============================================
            // РАЙКАСТЫ
            //===============================================
            for(int i = 0; i < ray_count; i++)
			{
				// Each ray turns 10 degrees about the point's x axis from the last ray, so the
				// default 36 rays cover the circle in even steps.
				start_ray_point.transform.localRotation = start_ray_point.transform.localRotation * Quaternion.Euler(10, 0, 0);
				
				RaycastHit2D hit = Physics2D.Raycast(transform.position,
					start_ray_point.transform.TransformDirection(Vector2.up),radius_action,
					layerMask);
				
				if(hit.collider != null)
				{
					// id_decal is a field, so a hit with a tag outside these four keeps the index
					// from the previous hit.
					if(hit.collider.tag == "wall"){ id_decal = 0;} // Декалы для стен взрывом
					if(hit.collider.tag == "metal"){ id_decal = 1;}
					if(hit.collider.tag == "wood"){ id_decal = 2;}
					if(hit.collider.tag == "zombie"){ id_decal = 3;}
					
					if((hit.collider.tag == "broken_object" | hit.collider.tag == "window") && hit.collider.GetComponent<Broken_Object>())
					{
						Broken_Object cs_rt = hit.collider.GetComponent<Broken_Object>();
						
						// Each ray that reaches a breakable object deals full damage, so one
						// object can take several hits.
						hit.collider.SendMessage("ApplyDamage",damage);
						
						if(cs_rt.State == States_Broken_obj.Shelf)
						{
							id_decal = 2;
						}else if(cs_rt.State == States_Broken_obj.Safe){
							id_decal = 1;
						}else{
							id_decal = 0;
						}
					}
					
					if(hit.collider.tag != "Untagged") // требования
					{
                        GameObject decal = Instantiate(decalInst[id_decal], hit.point , Quaternion.identity) as GameObject; // декаль осколка поворот на месте попадания снаряда
				        // The decal faces from the blast centre toward the hit collider's centre,
				        // with z flattened to 0.
				        Quaternion decal_rot = Quaternion.LookRotation(new Vector3(hit.collider.transform.position.x, hit.collider.transform.position.y,0) - transform.position);
						
						decal.transform.rotation = decal_rot; // применяем поворот к декали осколка
						decal.transform.parent = null; // удаляем декаль из его родителя для сохранения его состояния (масштаб)
					}
				}
			}
            active_grenade = true;
			Collider2D[] enemy_on_scene = Physics2D.OverlapCircleAll(transform.position,radius_action); // проверка зомби при взрыве
            for(int i = 0; i < enemy_on_scene.Length; i++)
			{
				if(enemy_on_scene[i].tag == "zombie" | enemy_on_scene[i].tag == "broken_object") // проверка разбитого объекта при взрыве
				{
					// This cast has no layer mask. Damage applies when it hits something whose
					// first collider on the line is tagged zombie or broken_object.
					RaycastHit2D collider_exp = Physics2D.Raycast(transform.position,(enemy_on_scene[i].transform.position - transform.position),radius_action);
					
					if(collider_exp && collider_exp.collider.tag == "zombie" | collider_exp.collider.tag == "broken_object")
					{
					    // Damage falls by 10 per unit of distance, so at 2 units a blast of 100
					    // deals 80.
					    enemy_on_scene[i].SendMessage("ApplyDamage",damage - Vector2.Distance(transform.position,enemy_on_scene[i].transform.position) * 10);
					}
				}
			}
		}else{ // время для гранаты
			// A Мина never counts down here; its timer only reaches zero in OnTriggerEnter2D.
			if(Type == weapon_type.Граната | Type == weapon_type.Взрыв){timer_explosion -= Time.deltaTime;}
		}
	}

    /// <summary>
    /// Only a Мина that has not exploded reacts, and only to wall, metal, wood or zombie tags.
    /// Zeroing the timer makes the next Update explode it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
	{
		if(timer_explosion > 0 & Type == weapon_type.Мина)
		{
			if(col.tag == "wall" | col.tag == "metal" | col.tag == "wood" | col.tag == "zombie")
			{
				timer_explosion = 0;
			}
		}
	}
}
