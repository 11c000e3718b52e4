/*
 * Fills a game-mode card's title and description from TypeMode in Start, then refreshes its stars,
 * lock overlays and three progress counters from PlayerPrefs whenever another component sets
 * load_info_mode. Update does the reads once per request and then clears the flag. Every key is
 * built from the stored map_ID and the mode's integer value. temp_doc_level_max and dest_level_max
 * must already hold their values before the flag is raised, because they are only used as
 * denominators.
 */
using UnityEngine;
using UnityEngine.UI;

public class mode_info : MonoBehaviour {

	[HideInInspector]
	public int stars_mode;
	[HideInInspector] 
	public int temp_doc_level_max;
	[HideInInspector] 
	public int dest_level_max;
	
	public ZombieSpawn.ZombieModes TypeMode;
	public Text Text_doc;
	public Text Text_box;
	public Text Text_dest;
	public Text text_name_mode;
	public Text text_info_mode;
	public Image image_lock_mode;
	public Image image_stars;
	public Image image_block;
	
	[HideInInspector]
	public bool load_info_mode = false;

	void Start () {

		// Any mode without a case leaves both texts as they are on the object.
		switch (TypeMode) {
		case ZombieSpawn.ZombieModes.StandartMode:
			text_name_mode.text = "Zombie Push";
			text_info_mode.text = "Easy zombie push for warm-up";
			break;
		case ZombieSpawn.ZombieModes.Chuvak:
			text_name_mode.text = "Victim";
			text_info_mode.text = "Save the victim life";
			break;
		case ZombieSpawn.ZombieModes.Endless:
			text_name_mode.text = "Apocalypse";
			text_info_mode.text = "Show all your skills";
			break;
		case ZombieSpawn.ZombieModes.FatBoss:
			text_name_mode.text = "Ringleader";
			text_info_mode.text = "Finish with zombie-leader";
			break;
		case ZombieSpawn.ZombieModes.Kanistru:
			text_name_mode.text = "Fill & leave";
			text_info_mode.text = "Fill the car and escape from zombies";
			break;
		case ZombieSpawn.ZombieModes.LowHP:
			text_name_mode.text = "Poisoned city";
			text_info_mode.text = "Air was poisoned, kill all zombies";
			break;
		case ZombieSpawn.ZombieModes.OneWeapon:
			text_name_mode.text = "Successful weapon";
			text_info_mode.text = "Try your luck";
			break;
		case ZombieSpawn.ZombieModes.Perevod:
			text_name_mode.text = "Help...";
			text_info_mode.text = "People need your help...";
			break;
		case ZombieSpawn.ZombieModes.TimeSurvive:
			text_name_mode.text = "Time is up";
			text_info_mode.text = "Just survive for a while";
			break;
		}
	
	}
	void Update () {
		if (load_info_mode) {
			int ID_map = PlayerPrefs.GetInt("map_ID");
			
			// For map 2 and a mode whose integer value is 3, the key is "stars_level_23"; a
			// missing key reads as 0.
			stars_mode = PlayerPrefs.GetInt("stars_level_"+ID_map+(int)TypeMode);
			// Stars are out of three, so 2 stars fills about 0.667 of the image.
			image_stars.fillAmount = stars_mode/3.0f;
			
			// The overlays show while this object's Button is disabled; image_block is only
			// updated when image_lock_mode is assigned.
			if (image_lock_mode != null) {
				image_lock_mode.gameObject.SetActive(!GetComponent<Button>().enabled);
				image_block.gameObject.SetActive(!GetComponent<Button>().enabled);
			}
			Text_doc.text = PlayerPrefs.GetInt("doc_level_"+ID_map+(int)TypeMode) + "/"+temp_doc_level_max;
			// The box counter always has a fixed total of 3.
			Text_box.text = PlayerPrefs.GetInt("box_level_"+ID_map+(int)TypeMode) + "/3";
			Text_dest.text = PlayerPrefs.GetInt("dest_level_"+ID_map+(int)TypeMode) + "/"+dest_level_max;
			load_info_mode = false;
		}
	}
}
