using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene's panels and shop state, on the Main Camera. The cards (slot_info,
/// slot_armor_info, map_info, mode_info) read and write these members.
/// </summary>
public class menu : MonoBehaviour {

	[Header("Слоты оружия")]
	public int id_slot;
	public Image[] panel_weapon_icon;
	public Image[] image_weapon_slots;
	public Color color_Active;
	public Color color_Deactive;
	public GameObject panel_button_weapon;
	public GameObject[] pref_icon_weapon;
	public bool select_w;
	public bool active_slot_info;
	public bool is_Deactive_changed_slot;
	public bool recently_opened_active;

	[Header("Слоты брони")]
	public Image[] panel_armor_icon;
	public GameObject panel_button_armor;
	public bool active_slot_info_armor;

	[Header("Магазин")]
	public GameObject panel_score;
	public bool score_active_weapon;
	public bool score_active_armor;
	public bool active_panel_upgrades;
	public Image icon_score_weapon;
	public Text Text_Name_Weapon;
	public GameObject Parameters_weapon;
	public float[] parameter_weapon = new float[8];
	public GameObject select_weapon_score;
	public GameObject parameters_upgrades;
	public GameObject obj_hide_upgrades;
	public Text text_ammo;
	public Button button_buy_ammo;
	public Text Text_price_ammo;
	[Header("Цена 25 патронов по типу оружия")]
	public int[] price_ammo = new int[4];
	public Image icon_score_armor_helemt_boots_gloves;
	public Image icon_score_armor_vest;
	public Image icon_score_armor_pants;
	public GameObject Parameters_armor;
	public float[] parameter_armor = new float[6];
	public GameObject select_armor_score;
	public Text text_name_armor;
	public Button button_close_upgrades_armor;
	public GameObject obj_hide_upgrades_armor;
	public GameObject parameters_upgrades_armor;

	[Header("Звук")]
	public AudioSource audio_s;
	public AudioClip clip_equipment;

	[Header("Карты и режимы")]
	public Button Button_cancel_mode;
	public Button Button_cancel;
	public GameObject panel_map;
	public GameObject panel_mode;
	public Text Text_map_name;
	public float Progress_bar;
	public float Progress_bar_temp;
	public GameObject scrol_select_mode;

	void Start () {
		// The map's pause shop reads these prices.
		for(int i = 0; i < price_ammo.Length; i++)
		{
			PlayerPrefs.SetInt("price_ammo_" + i, price_ammo[i]);
		}
		Save_armor();
	}

	void Update () {
		score_active_weapon = panel_score.activeSelf;
		score_active_armor  = panel_score.activeSelf;

		if(active_slot_info)
		{
			is_Deactive_changed_slot = true;
			active_slot_info = false;
		}
		if(active_slot_info_armor)
		{
			Save_armor();
			active_slot_info_armor = false;
		}
	}

	/// <summary>
	/// The player's HP, protection and speed come from the armour in "slot_armor_0" … "slot_armor_4":
	/// the sums of HP and defense, and the mean mobility as a percentage of the full speed 500.
	/// </summary>
	void Save_armor()
	{
		float hp = 0, defense = 0, mobility = 0;
		int count = 0;
		foreach(slot_armor_info card in panel_button_armor.GetComponentsInChildren<slot_armor_info>(true))
		{
			for(int i = 0; i < 5; i++)
			{
				if(PlayerPrefs.GetInt("slot_armor_" + i) == ((int)card.TypeArmor)*10 + card.id_number_element)
				{
					hp += card.HP;
					defense += card.defense;
					mobility += card.mobility;
					count++;
					break;
				}
			}
		}
		PlayerPrefs.SetInt("hp_player", (int)hp);
		PlayerPrefs.SetFloat("protection_player", defense);
		PlayerPrefs.SetInt("move_speed_player", count > 0 ? (int)(500 * mobility / count / 100) : 0);
	}

	/// <summary>0 shows the map list.</summary>
	public void menu_button(int id_button)
	{
		if(id_button == 0)
		{
			panel_map.SetActive(true);
			panel_mode.SetActive(false);
			Button_cancel.gameObject.SetActive(true);
			Button_cancel_mode.gameObject.SetActive(false);
		}
	}

	/// <summary>A slot's button: the card tapped next equips into slot id.</summary>
	public void slot_button(int id)
	{
		id_slot = id;
	}

	/// <summary>The shop's buy button: the chosen weapon, once, when open at the player's level.</summary>
	public void buy_weapon()
	{
		slot_info card = select_weapon_score.GetComponent<slot_info>();
		string key = "weapon_buy_" + (int)card.TypeWeapon + "_" + card.id_number_element;
		if(PlayerPrefs.GetInt(key) == 0 && Pay(parameter_weapon[5], parameter_weapon[6], parameter_weapon[7]))
			PlayerPrefs.SetInt(key, 1);
	}

	/// <summary>The shop's buy button: the chosen armour, once, when open at the player's level.</summary>
	public void buy_armor()
	{
		slot_armor_info card = select_armor_score.GetComponent<slot_armor_info>();
		string key = "armor_buy_" + (int)card.TypeArmor + "_" + card.id_number_element;
		if(PlayerPrefs.GetInt(key) == 0 && Pay(parameter_armor[3], parameter_armor[4], parameter_armor[5]))
			PlayerPrefs.SetInt(key, 1);
	}

	/// <summary>The shop's ammo button: 25 rounds of the chosen weapon for price_ammo of its type.</summary>
	public void buy_ammo()
	{
		slot_info card = select_weapon_score.GetComponent<slot_info>();
		string key = "ammo_weapon_" + (int)card.TypeWeapon + "_" + card.id_number_element;
		if(Pay(price_ammo[(int)card.TypeWeapon], 0, 0))
		{
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 25);
			parameter_weapon[4] = PlayerPrefs.GetInt(key);
			text_ammo.text = "Ammo\n" + parameter_weapon[4];
		}
	}

	/// <summary>
	/// Takes the premium price in premium money when it is above 0, else the price in money; false
	/// and nothing taken below the level or with too little money.
	/// </summary>
	bool Pay(float price, float price_prem, float level)
	{
		string money = price_prem > 0 ? "pl_prem_cr" : "player_cr";
		int cost = (int)(price_prem > 0 ? price_prem : price);
		if(level > PlayerPrefs.GetInt("level_player") || PlayerPrefs.GetInt(money) < cost)
			return false;
		PlayerPrefs.SetInt(money, PlayerPrefs.GetInt(money) - cost);
		return true;
	}

	/// <summary>0 gives the weapon slots their unlit colour back.</summary>
	public void DeactiveColor_Changed_slots(int id_slots)
	{
		if(id_slots == 0)
		{
			for(int i = 0; i < image_weapon_slots.Length; i++)
			{
				image_weapon_slots[i].color = color_Deactive;
			}
		}
	}
}
