/*
 * Shows one weapon entry in the equipment list. Awake always marks the first Пистолет (type 0, id
 * 0) as bought and stores 999 ammo for every type 0 weapon. Start and OnEnable highlight the entry
 * when one of the four slot_ keys holds type*10+id. While score_active_weapon is on, Update
 * re-reads ammo and the purchase flag every frame. active_slot either equips the weapon into the
 * menu's current slot or fills the menu's detail panel, including the ammo purchase controls.
 * OnDisable passes a reset request on to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class slot_info : MonoBehaviour {
	
	public enum weapon_type{
		Пистолет,
		Автомат,
		Дробовик,
		Пулемет
	}
	public weapon_type TypeWeapon;
	public string name_elemtnt;
	
	[Header("Номер в списку")]
	public int id_number_element;
	[Header("Цена в магазине")]
	public float weapon_price;
	[Header("Цена в магазине, прем валюта")]
	public float weapon_price_prem = 0;
	[Header("уровень доступности(макс. 50ур.)")]
	public int level_available;
	[Header("Урон")]
	public float damage;
	[Header("Скорострельность")]
	public float fire_rate;
	[Header("Время перезарядки")]
	public float time_reload;
	[Header("-------------------------------")]
	public Text name_element;
	public Text Text_Properties_1;
	public Text Text_Properties_2;
	public Text Text_Properties_3;
	public Text text_new;
	[HideInInspector]
	public int recently_opened;
	[HideInInspector]
	public int weapon_buy;
	public int ammo_clip;
	public int ammo_weapon;
	private bool update_info = false;
	
	public Image selected;
	public Image icon_element;
	private Image Image_weapon_fon;
	private Outline outline;
	private menu menu_scr;

	public Image[] image_parameter;
	private Color alfa;
	
	public Color Color_Active;
	public Color Color_Deactive;
	public Color Color_Text_Active;
	public Color Color_Text_Deactive;

	void Awake(){
		update_info = false;
		// This read happens before the 999 write below. On a first run, a type 0 weapon keeps the
		// previous stored value (0 if there was none) until Update reads the key again.
		ammo_weapon = PlayerPrefs.GetInt("ammo_weapon_"+((int)TypeWeapon)+"_"+id_number_element);
		// This is resolved in Awake because OnEnable, which runs right after Awake, already uses
		// menu_scr.
		menu_scr = Camera.main.GetComponent<menu>();
		Image_weapon_fon = GetComponent<Image>();
		outline = icon_element.GetComponent<Outline>();
		if(TypeWeapon == weapon_type.Пистолет & id_number_element == 0)
		{
			PlayerPrefs.SetInt("weapon_buy_"+((int)TypeWeapon)+"_"+id_number_element, 1);
		}
		weapon_buy = PlayerPrefs.GetInt("weapon_buy_"+((int)TypeWeapon)+"_"+id_number_element);
		if(weapon_buy == 0)
			icon_element.color = Color.black;
		if((int)TypeWeapon == 0)
		{
			PlayerPrefs.SetInt("ammo_weapon_"+((int)TypeWeapon)+"_"+id_number_element, 999);
		}
		
		recently_opened = PlayerPrefs.GetInt("recently_opened_"+((int)TypeWeapon)+"_"+id_number_element);
		text_new.gameObject.SetActive(recently_opened == 1 ? true : false);
	}
	void Start () {
		alfa = Color.white;
		alfa.a = 1;

		// With fire_rate 0.1 and damage 40, the first bar is 10*40/4000 = 0.1. With fire_rate
		// 0.18, the second is 0.09/0.18 = 0.5. With time_reload 2, the third is 0.5. Results above
		// 1 give a full bar.
		image_parameter[0].fillAmount = (1.0f/fire_rate) * damage/4000.0f;
		image_parameter[1].fillAmount = 0.09f/fire_rate;
		image_parameter[2].fillAmount = 1.0f/time_reload;
		
		selected.gameObject.SetActive(false);
		for(int i = 0; i < 4; i++)
		{
			// A stored 12 decodes to type 1 and id 2. Ids must stay within 0 to 9.
			int tip_w = PlayerPrefs.GetInt("slot_" + i)/10;
			int id_w = PlayerPrefs.GetInt("slot_" + i)%10;
			
			if(tip_w == ((int)TypeWeapon) & id_w == id_number_element)
			{
				selected.gameObject.SetActive(true);
				Image_weapon_fon.color = Color_Active ;
				name_element.color = Color_Text_Active;
				Text_Properties_1.color = Color_Text_Active;
				Text_Properties_2.color = Color_Text_Active;
				Text_Properties_3.color = Color_Text_Active;
			}
		}
	}
	
	void OnEnable() {
		// Keeps the menu's ammo field current for the selected weapon each time the list is shown.
		if(menu_scr.select_weapon_score == gameObject) menu_scr.parameter_weapon[4] = ammo_weapon;
		int sum = 0;
		for(int i = 0; i < 4; i++)
		{
			int tip_w = PlayerPrefs.GetInt("slot_" + i)/10;
			int id_w = PlayerPrefs.GetInt("slot_" + i)%10;
			
			if(tip_w == ((int)TypeWeapon) & id_w == id_number_element)
			{
				selected.gameObject.SetActive(true);
				Image_weapon_fon.color = Color_Active ;
				name_element.color = Color_Text_Active;
				Text_Properties_1.color = Color_Text_Active;
				Text_Properties_2.color = Color_Text_Active;
				Text_Properties_3.color = Color_Text_Active;
				sum++;
			}
		}
		if(sum == 0){
			selected.gameObject.SetActive(false);
			Image_weapon_fon.color = Color_Deactive;
			name_element.color = Color_Text_Deactive;
			Text_Properties_1.color = Color_Text_Deactive;
			Text_Properties_2.color = Color_Text_Deactive;
			Text_Properties_3.color = Color_Text_Deactive;
		}

		// Both branches replace the name colour that was just set from the selection.
		if(level_available <= PlayerPrefs.GetInt("level_player"))
		{
			name_element.text = name_elemtnt;
			if(weapon_price_prem > 0)
				name_element.color = new Color(0.0f,0.87058823529411764705882352941176f,255,1.0f);
			else
				name_element.color = Color.white;
		}
		else
		{
			name_element.text = "LOCK - Need level "+ level_available;
			name_element.color = Color.red;
		}
		update_info = false;
	}

	void OnDisable() {
		// Only the first entry disabled after the menu raises the flag calls the reset, because
		// the flag is cleared right after.
		if(menu_scr.is_Deactive_changed_slot)
		{
			menu_scr.DeactiveColor_Changed_slots(0);
			menu_scr.is_Deactive_changed_slot = false;
		}
	}
	void Update () {
		// Unlike the armour entry, every weapon entry re-reads both keys on every frame of score
		// mode.
		if(menu_scr.score_active_weapon)
		{
			ammo_weapon = PlayerPrefs.GetInt("ammo_weapon_"+((int)TypeWeapon)+"_"+id_number_element);
			weapon_buy = PlayerPrefs.GetInt("weapon_buy_"+((int)TypeWeapon)+"_"+id_number_element);
			if(weapon_buy == 0)
				icon_element.color = Color.black;
			else
				icon_element.color = Color.white;

			// The badge check runs once for each OnEnable, which resets update_info.
			if(!update_info)
			{
				if(level_available <= PlayerPrefs.GetInt("level_player") & recently_opened == 0 & level_available > 0)
				{
					text_new.gameObject.SetActive(true);
					
					PlayerPrefs.SetInt("recently_opened_"+((int)TypeWeapon)+"_"+id_number_element, 1);
					recently_opened = PlayerPrefs.GetInt("recently_opened_"+((int)TypeWeapon)+"_"+id_number_element);
				}
				update_info = true;
			}
		}
	}
	
	public void active_slot()
	{
		// Outside the score panel, clicking an already highlighted weapon does nothing here except
		// clear its badge.
		if(!selected.gameObject.activeSelf | menu_scr.panel_score.activeSelf)
		{
			if(!menu_scr.score_active_weapon)
			{
				// This writes the packed code type*10+id into the slot the menu is editing.
				PlayerPrefs.SetInt("slot_"+menu_scr.id_slot, ((int)TypeWeapon)*10 + id_number_element);
				menu_scr.panel_weapon_icon[menu_scr.id_slot].color = alfa;
				menu_scr.panel_weapon_icon[menu_scr.id_slot].sprite = icon_element.sprite;
				menu_scr.select_w = true;
				menu_scr.active_slot_info = true;
				selected.gameObject.SetActive(true);
				menu_scr.panel_button_weapon.gameObject.SetActive(false);
				
				Image_weapon_fon.color = Color_Active;
				name_element.color = Color_Text_Active;
				Text_Properties_1.color = Color_Text_Active;
				Text_Properties_2.color = Color_Text_Active;
				Text_Properties_3.color = Color_Text_Active;
				
				menu_scr.audio_s.clip = menu_scr.clip_equipment; 
				menu_scr.audio_s.Play();

				menu_scr.image_weapon_slots[menu_scr.id_slot].color = menu_scr.color_Active;
			}
			else
			{
				menu_scr.icon_score_weapon.sprite = icon_element.sprite;
				menu_scr.Text_Name_Weapon.text = name_elemtnt;
				menu_scr.Parameters_weapon.gameObject.SetActive(true);
				// The menu expects the order damage, fire rate, reload, clip, stored ammo, price,
				// premium price and level.
				menu_scr.parameter_weapon[0] = damage;
				menu_scr.parameter_weapon[1] = fire_rate;
				menu_scr.parameter_weapon[2] = time_reload;
				menu_scr.parameter_weapon[3] = ammo_clip;
				menu_scr.parameter_weapon[4] = ammo_weapon;
				menu_scr.parameter_weapon[5] = weapon_price;
				menu_scr.parameter_weapon[6] = weapon_price_prem;
				menu_scr.parameter_weapon[7] = level_available;
				menu_scr.select_weapon_score = gameObject;
				menu_scr.active_panel_upgrades = true;
				
				menu_scr.parameters_upgrades.SetActive(false);
				menu_scr.obj_hide_upgrades.SetActive(true);

				// Type 0 weapons show "---" and have no ammo purchase, which fits the 999 stored
				// in Awake.
				if((int)TypeWeapon == 0)
				{
					menu_scr.text_ammo.text = "Ammo\n---";
					menu_scr.button_buy_ammo.gameObject.SetActive(false);
					menu_scr.Text_price_ammo.gameObject.SetActive(false);
				}
				else
				{
					menu_scr.text_ammo.text = "Ammo\n" + menu_scr.parameter_weapon[4];
					menu_scr.button_buy_ammo.gameObject.SetActive(true);
					menu_scr.Text_price_ammo.gameObject.SetActive(true);
					// price_ammo is indexed by the type value, so it needs an entry for every
					// index up to 3.
					menu_scr.Text_price_ammo.text = "$"+ menu_scr.price_ammo[(int)TypeWeapon] + " for 25 rounds";
				}
			}
		}

		// Storing 2 keeps both Awake and Update from showing the badge again.
		if(recently_opened == 1)
		{
			text_new.gameObject.SetActive(false);

			PlayerPrefs.SetInt("recently_opened_"+((int)TypeWeapon)+"_"+id_number_element, 2);

			menu_scr.recently_opened_active = true;
		}

	}
}
