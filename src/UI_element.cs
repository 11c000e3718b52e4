/*
 * Runs the in-game HUD and the pause shop. Each frame it copies the player's ammo, health and
 * grenade counts into UI text. While paused it shows eased credit totals, slot details and a
 * premium-to-credit converter. Balances and grenade counts live in PlayerPrefs: the shop buttons
 * write there and set granate_update or recalculation, and the next Update reloads and redraws
 * from them. The player script is found 0.1 s after Awake, and the per-frame HUD block skips until
 * then.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_element : MonoBehaviour 
{	
	[HideInInspector]
	public PlayerControl PlayerControl_scr;
	/// <summary>
	/// Ammo price per weapon slot 0–3. Awake replaces it with four zeros, and a zero price hides
	/// the buy button in button_id_slot.
	/// </summary>
	public int[] price_ammo;
	/// <summary>
	/// Grenade prices for shop ids 4–7, indexed by id minus 4, so id 5 costs 100.
	/// </summary>
	int[] price_explosive;
	[HideInInspector]
	public int p_kills;
	[HideInInspector]
	public int p_exp;
	[HideInInspector]
	public int p_money;
	int value_money;
	
	// Элементы управления
	
	public VirtualJoystick move;
	public VirtualJoystick fire;
	
	// Элементы интерфейса
	
	public Text text_convertor_money_prem;
	public Text text_convertor_money;
	public Text text_button_buy;
	public Text text_player_money;
	public Text text_player_money_prem;
	public Text Text_player_HP;
	public Text Text_ammo;
	public Text[] text_current_stock;
	public Text[] text_current_ammo;
	public Text[] text_grenade;
	
	public Slider   slider_convertor_money;
	public Image    image_hp;
	public Image    image_splash;
	public Image    image_icon_weapon;
	public Image    image_blood;
	public Image    image_face;
	public Image[]  image_weapon_icon;
	
	public Text WaveText;
	public GameObject FinishPanel;
	public GameObject GamePlayPanel;
	public Button selectGun;
	public GameObject[] ModesUI;

	
	// ИНФО по миссии 3
	public Text Mode3Task1;
	public Text Mode3Result;
	
	// ИНФО по миссии 4
	public Text Mode4HP;
	public Image Mode4HPImage;
	public GameObject Kanistra;
	
	public Sprite[] sprite_face_player;
	
	/// <summary>
	/// Shop slot last picked in button_id_slot and bought by button_buy_ok: 0–3 are ammo and 4–7
	/// are grenades. It stays 0 until a slot is picked.
	/// </summary>
	int   temp_id_button_slot;
	int   player_cr,pl_prem_cr;
	/// <summary>
	/// Player HP captured once when the player is found; it is the full-bar reference for the HP
	/// fill and the blood flash.
	/// </summary>
	int   temp_player_hp;
	int[] granate = new int[4];
	float temp_player_cr, temp_pl_prem_cr, temp_HP_player_for_blood;
	bool  recalculation, granate_update, paused;
	
	void Awake()
	{
		if(PlayerPrefs.GetInt("no_ads") == 0)
		{
			AdmobAd.Instance().HideBannerAd();
			AdmobAd.Instance().LoadInterstitialAd(true);	
		}
		
		StartCoroutine(find_scr());
		
		paused 			= false;
		granate_update 	= true;
		recalculation   = false;
		
		price_ammo      = new int[4];
		price_explosive = new int[4]{50,100,150,500};
		
		player_cr     = PlayerPrefs.GetInt("player_cr");
		pl_prem_cr    = PlayerPrefs.GetInt("pl_prem_cr");
		
		temp_player_cr    = player_cr;
		temp_pl_prem_cr   = pl_prem_cr;
		
		if(Mode3Task1)
		{
			Mode3Task1.text = "Fill the car and run away";
		}
		
		image_face.sprite = sprite_face_player[PlayerPrefs.GetInt("player_face")];
	}
	
	IEnumerator find_scr()
	{
		yield return new WaitForSeconds(0.1f);
		PlayerControl_scr = GameObject.Find("Player").GetComponent<PlayerControl>();
		temp_player_hp    = PlayerControl_scr.player_HP;
		Bloods_Deactive();
	}
	
	void Update()
	{
		if(granate_update)
		{
			for(int i=0; i<granate.Length; i++)
			{	
				granate[i] = PlayerPrefs.GetInt("grenade_"+i);
			}
			granate_update = false;
		}
		
		if(PlayerControl_scr != null)
		{
			Text_ammo.text = PlayerControl_scr.load_ammo_gun[PlayerControl_scr.id_weapon_slot]
							+ " | "
							+ PlayerControl_scr.ammo_clip[PlayerControl_scr.id_weapon_slot];
			
			// Fraction of the starting HP, so 60 of 100 gives a 0.6 fill; the 1f forces float
			// division.
			image_hp.fillAmount = PlayerControl_scr.player_HP * 1f / temp_player_hp;
			
			Text_player_HP.text = "HP: "+PlayerControl_scr.player_HP;
			
			Bloods();
			
			text_grenade[0].text = string.Empty + granate[0];
			text_grenade[1].text = string.Empty + granate[1];
			text_grenade[2].text = string.Empty + granate[2];
			text_grenade[3].text = string.Empty + granate[3];
			
		}
		
		if(paused)
		{
			player_cr  = PlayerPrefs.GetInt("player_cr");
			pl_prem_cr = PlayerPrefs.GetInt("pl_prem_cr");
		
			if(temp_player_cr != player_cr)
			{
				// Time.fixedDeltaTime is not scaled by Time.timeScale, so this easing keeps moving
				// while the shop holds timeScale at 0. At 0.02 it closes 6% of the gap each frame,
				// and the snap within 5 ends the approach.
				temp_player_cr = Mathf.Lerp(temp_player_cr,player_cr,Time.fixedDeltaTime * 3f);
				if(Mathf.Abs(temp_player_cr - player_cr) <= 5)
				{
					temp_player_cr = player_cr;
				}
			}
			
			text_player_money.text = (int)temp_player_cr + "$";
			
			if(temp_pl_prem_cr != pl_prem_cr)
			{
				temp_pl_prem_cr = Mathf.Lerp(temp_pl_prem_cr,pl_prem_cr,Time.fixedDeltaTime * 3f);
				if(Mathf.Abs(temp_pl_prem_cr - pl_prem_cr) <= 5)
				{
					temp_pl_prem_cr = pl_prem_cr;
				}
			}
			
			text_player_money_prem.text = (int)temp_pl_prem_cr + "$";
			
			if(recalculation)
			{
				for(int i=0; i<4; i++)
				{
					// A loaded count of 999 is shown as --- instead of a number.
					if(PlayerControl_scr.load_ammo_gun[i] != 999)
					{
						text_current_ammo[i].text = "Ammo: "  
												   + (PlayerControl_scr.load_ammo_gun[i] + PlayerControl_scr.ammo_clip[i]);
					}else{
						text_current_ammo[i].text = "Ammo: "  
												   + "---";
					}
					
					text_current_stock[i].text = "Stock: "  + granate[i];
					
					text_current_ammo[i].transform.parent.GetComponent<Image>().color  = Color.white;
					text_current_stock[i].transform.parent.GetComponent<Image>().color = Color.white;
				}
			}
			
			// Cleared on every paused frame, so the slot texts refresh once per shop opening or
			// purchase.
			recalculation = false;
			
			// The slider cannot exceed the premium balance, and each premium unit converts to 750
			// credits: a value of 3 shows 3$ and 2250$.
			slider_convertor_money.maxValue = pl_prem_cr;
			value_money                     = (int)slider_convertor_money.value;
			
			
			text_convertor_money_prem.text = value_money + "$";
			text_convertor_money.text      = value_money * 750 + "$";
		}

		if(image_splash.gameObject.activeInHierarchy)
		{
			// Called on every frame while the splash is active; each call starts a 3 s fade toward
			// zero alpha that follows scaled time.
			image_splash.CrossFadeAlpha(0.0f,3f,false);
		}
	}
	
	/// <summary>
	/// Ids: 0 opens gun selection, 1 toggles the shop pause, 2 loads the menu scene, 3–6 throw
	/// grenade types 0–3, and 7 reloads the current scene.
	/// </summary>
	public void button_interface(int id_button)
	{
		if(id_button == 0)
		{
			PlayerControl_scr.select_gun = true;
		}
		
		if(id_button == 1)
		{
			if(!paused)
			{
				if(PlayerPrefs.GetInt("no_ads") == 0)
				{
					AdmobAd.Instance().ShowInterstitialAd();
				}
				// Time scale 0 stops gameplay while the shop is open; each exit path (1, 2, 7) sets
				// it back to 1.
				Time.timeScale = 0f;
				paused = true;
				recalculation = true;
				// The buy button stays hidden until button_id_slot picks a slot that has a price.
				text_button_buy.transform.parent.gameObject.SetActive(false);
				WaveText.gameObject.SetActive(false);
			}else{
				if(PlayerPrefs.GetInt("no_ads") == 0)
				{
					AdmobAd.Instance().LoadInterstitialAd(true);
				}
				Time.timeScale = 1f;
				paused = false;
			}	
		}
		
		if(id_button == 2)
		{
			Time.timeScale = 1f;
			paused = false;
			Application.LoadLevel("menu");
		}
		
		// The count check uses the cached array. The PlayerPrefs value drops by one, and
		// granate_update reloads the cache on the next frame.
		if(id_button == 3 & granate[0] > 0)
		{
			PlayerControl_scr.throw_grenade[0] = true;
			PlayerPrefs.SetInt("grenade_"+0,granate[0]-1);
			granate_update = true;
		}
		if(id_button == 4 & granate[1] > 0)
		{
			PlayerControl_scr.throw_grenade[1] = true;
			PlayerPrefs.SetInt("grenade_"+1,granate[1]-1);
			granate_update = true;
		}
		if(id_button == 5 & granate[2] > 0)
		{
			PlayerControl_scr.throw_grenade[2] = true;
			PlayerPrefs.SetInt("grenade_"+2,granate[2]-1);
			granate_update = true;
		}
		if(id_button == 6 & granate[3] > 0)
		{
			PlayerControl_scr.throw_grenade[3] = true;
			PlayerPrefs.SetInt("grenade_"+3,granate[3]-1);
			granate_update = true;
		}
		if(id_button == 7)
		{
			Time.timeScale = 1f;
			paused = false;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	public void button_id_slot(int id_button)
	{
		temp_id_button_slot = id_button;

		if(id_button < 4)
		{
			// All rows go white first, so only the newly picked row stays green.
			for(int i=0; i<4; i++)
			{
				text_current_ammo[i].transform.parent.GetComponent<Image>().color  = Color.white;
				text_current_stock[i].transform.parent.GetComponent<Image>().color = Color.white;
			}
			
			text_current_ammo[id_button].transform.parent.GetComponent<Image>().color = Color.green;
			
			if(price_ammo[id_button] != 0)
			{
				text_button_buy.transform.parent.gameObject.SetActive(true);
				text_button_buy.text = "Buy for " + price_ammo[id_button];
			}else{
				text_button_buy.transform.parent.gameObject.SetActive(false);
			}
		}else{
			
			for(int i=0; i<4; i++)
			{
				text_current_stock[i].transform.parent.GetComponent<Image>().color = Color.white;
				text_current_ammo[i].transform.parent.GetComponent<Image>().color  = Color.white;
			}
			
			text_current_stock[id_button-4].transform.parent.GetComponent<Image>().color = Color.green;
			
			text_button_buy.transform.parent.gameObject.SetActive(true);
			text_button_buy.text = "Buy for " + price_explosive[id_button-4];
		}
	}
	
	/// <summary>
	/// Buys only if the balance covers the price. With 120 credits, slot 5 costs 100, leaving 20
	/// and adding one to grenade_1. An ammo purchase adds 25 loaded rounds and saves them through
	/// the player script.
	/// </summary>
	public void button_buy_ok()
	{
		recalculation  = true;
		granate_update = true;
		if(temp_id_button_slot > 3)
		{
			if(player_cr >= price_explosive[temp_id_button_slot-4])
			{
				player_cr -= price_explosive[temp_id_button_slot-4];
				// Written back at once because Update re-reads player_cr from PlayerPrefs on every
				// paused frame.
				PlayerPrefs.SetInt("player_cr",player_cr);
				
				granate[temp_id_button_slot-4]++;
				PlayerPrefs.SetInt("grenade_"+(temp_id_button_slot-4),granate[temp_id_button_slot-4]);
				
			}
		}else{
			if(player_cr >= price_ammo[temp_id_button_slot])
			{
				player_cr -= price_ammo[temp_id_button_slot];
				PlayerPrefs.SetInt("player_cr",player_cr);
				
				PlayerControl_scr.load_ammo_gun[temp_id_button_slot] += 25;
				PlayerControl_scr.save_ammo(); // сохраняем обойму
			}
		}
	}
	
	/// <summary>
	/// Uses the slider value read in the last paused Update: converting 2 premium units takes 2 and
	/// adds 1500 credits.
	/// </summary>
	public void button_convertor_ok()
	{
		pl_prem_cr -= value_money;
		PlayerPrefs.SetInt("pl_prem_cr",pl_prem_cr);
		player_cr  += value_money * 750;
		PlayerPrefs.SetInt("player_cr",player_cr);
	}
	
	/// <summary>
	/// Flashes only when HP has fallen below the last recorded value, at strength (1 - HP/full HP)
	/// * 4, so 80 of 100 gives 0.8; the flash then fades over 0.5 s. At zero HP the overlay is
	/// reset.
	/// </summary>
	void Bloods()
	{
		if(PlayerControl_scr.player_HP > 0)
		{
			if(temp_HP_player_for_blood > PlayerControl_scr.player_HP)
			{
				image_blood.CrossFadeAlpha((1f - Mathf.InverseLerp(0,temp_player_hp,PlayerControl_scr.player_HP)) * 4f, 0f,false);
				image_blood.CrossFadeAlpha(0f,0.5f,false);
				temp_HP_player_for_blood = PlayerControl_scr.player_HP;
			}
		}else{
			temp_HP_player_for_blood = 0;
			Bloods_Deactive();
		}
	}
	
	/// <summary>
	/// Turns the overlay on if needed, makes it transparent at once and takes the current HP as the
	/// baseline, so only later losses flash.
	/// </summary>
	public void Bloods_Deactive()
	{
		if(!image_blood.gameObject.activeSelf)
		{
			image_blood.gameObject.SetActive(true);
		}
		image_blood.CrossFadeAlpha(0,0,false);
		temp_HP_player_for_blood = PlayerControl_scr.player_HP;
	}
	
	public void test_player(int id_button)
	{
		if(id_button == 0)
		{
			PlayerControl_scr.player_HP -= 10;
		}
	}
}
