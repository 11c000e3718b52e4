/*
 * After a 5-second delay, spawns the first zombie prefab every 0.5 seconds, cycling through the
 * children of Point_Spawn, until total_zombie reaches zero. Start turns a wave count of 0 into 1
 * and gives a single wave the whole total. Spawning itself counts down total_zombie alone.
 */
using UnityEngine;

public class spawn_zombie : MonoBehaviour {
	
	
	public GameObject Point_Spawn;
	[Header("Количество волн зомби (1 или больше)")]
	public int number_waves;
	[Header("Общее количество зомби")]
	public int total_zombie;
	[Header("Количество зомби на каждой волне")]
	public int[] number_zombie_waves;

	public GameObject[] type_zombie_prefab;
	
	
	private GameObject[] point_spawn_child;
	
	private float timer_start_spawn;
	private float timer_spawn;
	private int id_point_spawn;
	private int player_level;
	
	void Start () {
		timer_start_spawn = 5;
		timer_spawn = 0.5f;
		id_point_spawn = 0;
		player_level = PlayerPrefs.GetInt ("level_player");
		
		number_waves = number_waves == 0 ? 1 : number_waves;
		
		// Point_Spawn needs at least one child, because the first spawn reads index 0.
		point_spawn_child = new GameObject[Point_Spawn.transform.childCount];
		for(int i = 0; i < point_spawn_child.Length; i++)
		{
			point_spawn_child[i] = Point_Spawn.transform.GetChild(i).gameObject;
		}
		
		if(number_waves == 1)
		{
			number_zombie_waves = new int[1];
			number_zombie_waves[0] = total_zombie;
		}
	}
	void Update () {
		if(timer_start_spawn <= 0)
		{
			if(timer_spawn <= 0 & total_zombie > 0)
			{
				// Each clone is created at this object's position and then moved to the current
				// spawn point.
				GameObject clone = (GameObject)Instantiate(type_zombie_prefab[0], transform.position, Quaternion.identity);
				clone.transform.position = point_spawn_child[id_point_spawn].transform.position;
				id_point_spawn++;
				total_zombie--;
				timer_spawn = 0.5f;
				// With three points, spawns use points 0, 1, 2, 0, and so on.
				if(id_point_spawn >= point_spawn_child.Length)
					id_point_spawn = 0;
			}
			else 
				timer_spawn -= Time.deltaTime;
		}
		else timer_start_spawn -= Time.deltaTime;
	}
}
