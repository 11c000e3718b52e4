/*
 * Shows one armour entry in the equipment list. Awake reads its bought and "new" state from
 * PlayerPrefs. Start and OnEnable highlight the entry when one of the five slot_armor_ keys holds
 * its code, type*10+id. While the menu's score_active_armor is on, Update refreshes the icon
 * colour of unbought entries and raises the first-unlock badge. active_slot either writes this
 * armour into the menu's current slot or fills the menu's detail panel with its stats. menu_scr is
 * found in Start through the object named "Main Camera".
 */
using UnityEngine;
using UnityEngine.UI;

public class slot_armor_info : MonoBehaviour {

	[Header("Номер в списку")]
	public int id_number_element;
	[Header("Цена в магазине, обычная валюта")]
	public float armor_price;
	[Header("Цена в магазине, прем валюта")]
	public float armor_price_prem = 0;
	[Header("уровень доступности(макс. 24ур.)")]
	public int level_available;
	[Header("Защита(макс. 10%)")]
	public float defense;
	[Header("Здоровъе(макс. 500)")]
	public float HP;
	[Header("Мобильность(макс. 100%)")]
	public float mobility;
	[Header("-------------------------------")]
	public Text Text_Properties_1;
	public Text Text_Properties_2;
	public Text Text_Properties_3;
	public Text text_new;
	[HideInInspector]
	public int recently_opened;
	[HideInInspector]
	public int armor_buy;

	public enum weapon_type{
		Шлем,
		Жилет,
		Штаны,
		Ботинки,
		Рукавицы
	}
	public weapon_type TypeArmor;

	private menu menu_scr;

	private bool update_info = false;
	public string name_elemtnt;
	public Text text_name_element;
	public Image image_selected;
	public Image icon_element;
	private Image Image_weapon_fon;
	public Image[] image_parameter;
	private Color alfa;
	
	public Color Color_Active;
	public Color Color_Deactive;
	public Color Color_Text_Active;
	public Color Color_Text_Deactive;

	void Awake(){
		update_info = false;
		// Type 1 with id 4 reads "armor_buy_1_4". A value of 0, or no key, counts as not bought,
		// and the icon is drawn black.
		armor_buy = PlayerPrefs.GetInt("armor_buy_"+((int)TypeArmor)+"_"+id_number_element);
		if(armor_buy == 0)
			icon_element.color = Color.black;
		Image_weapon_fon = GetComponent<Image>();
		// The key has no underscore after "armor", so type 1 with id 4 reads
		// "recently_opened_armor1_4". Only a value of 1 shows the badge here.
		recently_opened = PlayerPrefs.GetInt("recently_opened_armor"+((int)TypeArmor)+"_"+id_number_element);
		text_new.gameObject.SetActive(recently_opened == 1 ? true : false);
	}
	void Start () {
		alfa = Color.white;
		alfa.a = 1;
		
		menu_scr = GameObject.Find("Main Camera").GetComponent<menu>();

		// Defense 5 fills half its bar; mobility is scaled by 100.
		image_parameter[0].fillAmount = defense/10.0f;
		// The bar scales HP by the header's maximum, 500.
		image_parameter[1].fillAmount = HP/500.0f;
		image_parameter[2].fillAmount = mobility/100.0f;
		
		image_selected.gameObject.SetActive(false);
		// Start and OnEnable scan the five armour slots.
		for(int i = 0; i < 5; i++)
		{
			// A stored 23 decodes to type 2 and id 3. This only works for ids 0 to 9.
			int tip_w = PlayerPrefs.GetInt("slot_armor_" + i)/10;
			int id_w = PlayerPrefs.GetInt("slot_armor_" + i)%10;
			
			// Start only turns the highlight on. OnEnable also resets the entry to the inactive
			// look when nothing matches.
			if(tip_w == ((int)TypeArmor) & id_w == id_number_element)
			{
				image_selected.gameObject.SetActive(true);
				Image_weapon_fon.color = Color_Active ;
				text_name_element.color = Color_Text_Active;
				Text_Properties_1.color = Color_Text_Active;
				Text_Properties_2.color = Color_Text_Active;
				Text_Properties_3.color = Color_Text_Active;
			}
		}
	}
	
	void OnEnable() {
		// sum counts the slots that hold this entry, and zero selects the inactive colours.
		int sum = 0;
		for(int i = 0; i < 5; i++)
		{
			int tip_w = PlayerPrefs.GetInt("slot_armor_" + i)/10;
			int id_w = PlayerPrefs.GetInt("slot_armor_" + i)%10;
			
			if(tip_w == ((int)TypeArmor) & id_w == id_number_element)
			{
				image_selected.gameObject.SetActive(true);
				Image_weapon_fon.color = Color_Active ;
				text_name_element.color = Color_Text_Active;
				Text_Properties_1.color = Color_Text_Active;
				Text_Properties_2.color = Color_Text_Active;
				Text_Properties_3.color = Color_Text_Active;
				sum++;
			}
		}
		if(sum == 0){
			image_selected.gameObject.SetActive(false);
			Image_weapon_fon.color = Color_Deactive;
			text_name_element.color = Color_Text_Deactive;
			Text_Properties_1.color = Color_Text_Deactive;
			Text_Properties_2.color = Color_Text_Deactive;
			Text_Properties_3.color = Color_Text_Deactive;
		}
		
		// Both branches replace the name colour set above, so the name ends up white, tinted or
		// red, whether or not the entry is selected.
		if(level_available <= PlayerPrefs.GetInt("level_player"))
		{
			text_name_element.text = name_elemtnt;
			if(armor_price_prem > 0)
				text_name_element.color = new Color(0.0f,0.87058823529411764705882352941176f,255,1.0f);
			else
				text_name_element.color = Color.white;
		}
		else
		{
			text_name_element.text = "LOCK - Need level "+ level_available;
			text_name_element.color = Color.red;
		}
		// Clearing this lets the next score-mode Update check the badge once more.
		update_info = false;
	}
	void Update () {
		// Only unbought entries re-read the purchase flag. Once armor_buy is non-zero, this block,
		// including the badge check, is skipped.
		if(menu_scr.score_active_armor & armor_buy == 0)
		{
			armor_buy = PlayerPrefs.GetInt("armor_buy_"+((int)TypeArmor)+"_"+id_number_element);
			if(armor_buy == 0)
				icon_element.color = Color.black;
			else
				icon_element.color = Color.white;

			if(!update_info)
			{
				if(PlayerPrefs.GetInt("level_player") >= level_available & recently_opened == 0 & level_available > 0)
				{
					text_new.gameObject.SetActive(true);
					
					// The value is written and then read back, so the field matches the stored 1
					// and the badge is not raised again.
					PlayerPrefs.SetInt("recently_opened_armor"+((int)TypeArmor)+"_"+id_number_element, 1);
					recently_opened = PlayerPrefs.GetInt("recently_opened_armor"+((int)TypeArmor)+"_"+id_number_element);
				}
				update_info = true;
			}
		}
	}

	public void active_slot()
	{

		// Outside score mode, a click equips the armour. In score mode, it only previews the
		// stats.
		if(!menu_scr.score_active_armor)
		{
			PlayerPrefs.SetInt("slot_armor_"+menu_scr.id_slot, ((int)TypeArmor)*10 + id_number_element);
			// Рукавицы fill two icons, at id_slot and id_slot+1, so id_slot+1 must be a valid
			// index into panel_armor_icon.
			if(TypeArmor != weapon_type.Рукавицы)
			{
				menu_scr.panel_armor_icon[menu_scr.id_slot].color = alfa;
				menu_scr.panel_armor_icon[menu_scr.id_slot].sprite = icon_element.sprite;
			}
			else
			{
				menu_scr.panel_armor_icon[menu_scr.id_slot].color = alfa;
				menu_scr.panel_armor_icon[menu_scr.id_slot].sprite = icon_element.sprite;
				
				menu_scr.panel_armor_icon[menu_scr.id_slot+1].color = alfa;
				menu_scr.panel_armor_icon[menu_scr.id_slot+1].sprite = icon_element.sprite;
			}
			menu_scr.active_slot_info_armor = true;
			menu_scr.select_w = true;
			image_selected.gameObject.SetActive(true);
			menu_scr.audio_s.clip = menu_scr.clip_equipment; 
			menu_scr.audio_s.Play();
			menu_scr.panel_button_armor.gameObject.SetActive(false);
		}
		else
		{
			// All three previews are hidden first, so only the one that matches this type is
			// shown.
			menu_scr.icon_score_armor_helemt_boots_gloves.gameObject.SetActive(false);
			menu_scr.icon_score_armor_vest.gameObject.SetActive(false);
			menu_scr.icon_score_armor_pants.gameObject.SetActive(false);
			// Шлем and every type with index 3 or more share the same preview icon.
			if(TypeArmor == weapon_type.Шлем | (int)TypeArmor >= 3)
			{
				menu_scr.icon_score_armor_helemt_boots_gloves.gameObject.SetActive(true);
				menu_scr.icon_score_armor_helemt_boots_gloves.sprite = icon_element.sprite;
			}
			if(TypeArmor == weapon_type.Жилет)
			{
				menu_scr.icon_score_armor_vest.gameObject.SetActive(true);
				menu_scr.icon_score_armor_vest.sprite = icon_element.sprite;
			}
			if(TypeArmor == weapon_type.Штаны)
			{
				menu_scr.icon_score_armor_pants.gameObject.SetActive(true);
				menu_scr.icon_score_armor_pants.sprite = icon_element.sprite;
			}
			menu_scr.Parameters_armor.SetActive(true);
			// The menu expects the order defense, HP, mobility, price, premium price and level.
			menu_scr.parameter_armor[0] = defense;
			menu_scr.parameter_armor[1] = HP;
			menu_scr.parameter_armor[2] = mobility;
			menu_scr.parameter_armor[3] = armor_price;
			menu_scr.parameter_armor[4] = armor_price_prem;
			menu_scr.parameter_armor[5] = level_available;
			menu_scr.select_armor_score = gameObject;
			menu_scr.text_name_armor.text = name_elemtnt;
			menu_scr.active_panel_upgrades = true;
			
			menu_scr.button_close_upgrades_armor.gameObject.SetActive(false);
			menu_scr.obj_hide_upgrades_armor.SetActive(true);
			menu_scr.parameters_upgrades_armor.SetActive(false);
		}

		// Storing 2 clears the badge for good: Awake shows it only for 1, and Update raises it
		// only for 0.
		if(recently_opened == 1)
		{
			text_new.gameObject.SetActive(false);
			PlayerPrefs.SetInt("recently_opened_armor"+((int)TypeArmor)+"_"+id_number_element, 2);
			menu_scr.recently_opened_active = true;
		}

	}
}
