/*
 * Holds weapon settings as serializable arrays that Unity shows in the Inspector of any component
 * holding an instance, under the headers given, so values are filled in from the editor.
 */
using UnityEngine;

[System.Serializable]
public class system_weapon
{
	
   [Header("Иконка оружия")]	
   public Sprite[] sprite_weapon;
   [Header("Имя оружия")]
   public string[] name_weapon;
   [Header("Точка генерации луча выстрела")]
   public GameObject[] points_shot;
   [Header("Расброс пуль")]
   public float[] TEMP_in;
   [Header("Время перезарядки")]
   public float[] time_reload;
	
   [Header("Скорострельность")]
   public float[] fire_rate;
   /// <summary>
   /// HideInInspector keeps damage and ammo_clip_max public and serialized but hides them from the
   /// Inspector, so they cannot be edited there.
   /// </summary>
   [HideInInspector]
   public float[] damage;
   [Header("Количество лучей выходищих с ствола")]
   public int[] ray_weapon;
   [HideInInspector]
   public int[] ammo_clip_max;
	
   [Header("Звуки стрельбы")]	
   public AudioClip[] sound_gun_fire;
	
   [Header("Звук перезарядки")]
   public AudioClip[] sound_gun_reload;
	
   [Header("Cпрайты искр выстрела")]
   public Sprite[] sprite_sparks;
	
   [Header("Cпрайты оружия с персонажем")]
   public Sprite[] sprite_gun;
}
