/*
 * Builds the end-of-level results screen from the `UI_element` and `Collect_manager` components on
 * the main camera and adds the earned experience and credits to PlayerPrefs. On a win, it then
 * reveals the collection panels one by one. Three coroutines drive this reveal: `Next_panel`,
 * `Completed_Enabler` and `Star_Enabler` start each other by name and share the counters
 * `activePanel`, `collect_finish` and `activeStars`. When the chain ends, the best star count is
 * saved. On a loss, it may show an interstitial ad, hides the win-only UI and goes straight to the
 * final panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Finish_information : MonoBehaviour {

	public bool isWin;
	private Collect_manager scr_Collect_manager;
	public Text text_Completed;
	public Text text_kills;
	public Text text_exp;
	public Text text_money;
	public Text[] text_collections_count;
	public Text[] text_collections_award;
	public Text[] text_collections_full;
	public Text text_total_money;
	public GameObject[] Stars;
	public GameObject[] Panels;
	public GridLayoutGroup glg;
	public Button button_ok;
	public Button button_restart;
	private Animator[] anim;
	private int collect_finish;
	private int activeStars;
	private int activePanel;
	private int total_money;
    private UI_element scr_UI_element;

    public void Finish_info(bool isWin_take)
    {
        // Both components are looked up on the main camera at each call, so they must be attached
        // there before the screen opens.
        scr_Collect_manager = Camera.main.GetComponent<Collect_manager>();
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        isWin = isWin_take;
		text_kills.text = "" + scr_UI_element.p_kills;
		text_money.text = "" + scr_UI_element.p_money;

        // With the experience bonus set, the gain is p_exp times 1.5, truncated: for example, 15
        // becomes 22, and that same value is both shown and stored.
        if (PlayerPrefs.GetInt("expirians_50_percend") == 1) {
			text_exp.text = "" + (int)(scr_UI_element.p_exp * 1.5f) + " +50%";
			PlayerPrefs.SetInt("player_expirians", PlayerPrefs.GetInt("player_expirians") + (int)(scr_UI_element.p_exp * 1.5f));
		} else {
			text_exp.text = "" + scr_UI_element.p_exp;
			PlayerPrefs.SetInt("player_expirians", PlayerPrefs.GetInt("player_expirians") + scr_UI_element.p_exp);
		}
		text_total_money.gameObject.SetActive (false);
		// total_money starts from the kill money and, on a win, also gains the per-item and
		// full-collection awards below.
		total_money += scr_UI_element.p_money;

        if (isWin) {
			
			for (int i = 0; i < text_collections_full.Length; i++) {
				text_collections_full[i].text = "+" + scr_Collect_manager.collection[i].cost_full;

				// If old_count is at least count, this run added nothing to the collection, so its
				// full-set bonus is hidden and not paid.
				if(scr_Collect_manager.collection[i].old_count >= scr_Collect_manager.collection[i].count) {
					text_collections_full[i].gameObject.SetActive(false);
				}else if(scr_Collect_manager.collection[i].isCollectFinish) {
					total_money += (int) scr_Collect_manager.collection[i].cost_full;
				}
			}

			// Inside this branch isWin is true, so the colour is red 1, green 1, blue 0 with alpha
			// 0.
			GetComponent<Image>().color = new Color (1, isWin ? 1 : 0, 0, 0);
			button_restart.gameObject.SetActive(false);

			for (int f = 0; f < Panels.Length; f++) {
				Panels [f].SetActive (false);
			}

			int temp;
			// Panels is indexed by collection position here, so it needs at least as many entries
			// as the collection array.
			anim = new Animator[scr_Collect_manager.collection.Length];

			for (int i = 0; i < scr_Collect_manager.collection.Length; i++) 
			{
				anim[i] = Panels [i].GetComponent<Animator> ();
				// Each item pays count times cost_per_one, truncated: 7 items at 2.5 give 17.
				temp = (int)(scr_Collect_manager.collection [i].count * scr_Collect_manager.collection [i].cost_per_one);
				text_collections_count [i].text = "" + scr_Collect_manager.collection [i].count + "/" + scr_Collect_manager.collection [i].count_active;
				text_collections_award [i].text = "x   " + scr_Collect_manager.collection [i].cost_per_one + " = " + temp;
				total_money += temp;
			}

			// The bonus adds half the total, truncated: 101 becomes 101 + 50 = 151 credits.
			if (PlayerPrefs.GetInt ("money_50_percend") == 1) {
				PlayerPrefs.SetInt ("player_cr", PlayerPrefs.GetInt ("player_cr") + (total_money + (int)(total_money * 0.5f)));
				text_total_money.text = "Total: " + (total_money + (int)(total_money * 0.5f)) + " +50%";
			} else {
				PlayerPrefs.SetInt ("player_cr", PlayerPrefs.GetInt ("player_cr") + total_money);
				text_total_money.text = "Total: " + (total_money);
			}

			// Lights Stars[0] (activeStars is still 0) after 1.25 s, which then starts the panel
			// chain.
			StartCoroutine ("Star_Enabler", 1.25f);


		} else {

			if ((PlayerPrefs.GetInt ("no_ads") == 0)) {
				AdmobAd.Instance ().ShowInterstitialAd ();
			}
			if (PlayerPrefs.GetInt ("money_50_percend") == 1) {
				PlayerPrefs.SetInt ("player_cr", PlayerPrefs.GetInt ("player_cr") + (total_money + (int)(total_money * 0.5f)));
				text_total_money.text = "Total: " + (total_money + (int)(total_money * 0.5f)) + " +50%";
			} else {
				PlayerPrefs.SetInt ("player_cr", PlayerPrefs.GetInt ("player_cr") + total_money);
				text_total_money.text = "Total: " + (total_money);
			}

			button_ok.gameObject.SetActive(false);

			// Hides the parents of the first three panels, so Panels needs at least three entries.
			for (int i = 0; i < 3; i++) {
				Panels [i].transform.parent.gameObject.SetActive(false);
			}

			text_Completed.gameObject.SetActive(false);
			Stars [0].transform.parent.gameObject.SetActive(false);

			glg.enabled = true;

			// Placing activePanel past the end makes Next_panel skip the reveal loop and show only
			// the final panel.
			activePanel = Panels.Length + 1;

			StartCoroutine("Next_panel", 1.5f);
		}
			
	}

	/// <summary>
	/// Forwards the button id to the main camera through SendMessage("button_interface").
	/// </summary>
	public void Button_interface(int id_button){
		Camera.main.SendMessage ("button_interface", id_button);
	}

	IEnumerator Next_panel(float temp){
		Debug.Log ("Panels.Length = " + Panels.Length);
		// Reveals panels 0 to Length-2 one per call; when it runs out, it shows Panels[3] as the
		// summary.
		if (Panels.Length - 1 > activePanel) {
			yield return new WaitForSeconds (0.5f);

			Panels [activePanel].SetActive (true);

			if (scr_Collect_manager.collection [activePanel].isCollectFinish) {
				collect_finish++;
			}

			activePanel++;

			// The first finished collection sets star index 1 and the third sets index 2, while
			// the second keeps index 1. Panels with no finished collection so far go straight to
			// the next panel.
			if (collect_finish == 1) {
				activeStars = 1;
				StartCoroutine ("Completed_Enabler", 0.8f);
			} else if (collect_finish == 2) {
				StartCoroutine ("Completed_Enabler", 0.8f);
			} else if (collect_finish == 3) {
				activeStars = 2;
				StartCoroutine ("Completed_Enabler", 0.8f);
			} else {
				StartCoroutine("Next_panel", 0);
			}
		} else {
			yield return new WaitForSeconds (0.3f);
			Panels [3].SetActive (true);

			if (isWin) {
                int ID_map = PlayerPrefs.GetInt("map_ID");
                int TypeMode = PlayerPrefs.GetInt("zMode");

                // The key joins the map ID and mode, for example map 2 and mode 1 give
                // "stars_level_21". The stored count is only ever raised, never lowered.
                if (PlayerPrefs.GetInt("stars_level_" + ID_map + TypeMode) < activeStars + 1)
                {
                    PlayerPrefs.SetInt("stars_level_" + ID_map + TypeMode, activeStars + 1);
                }
			}

			text_total_money.gameObject.SetActive (true);
		}
	}

	IEnumerator Completed_Enabler (float wait_time){
		yield return new WaitForSeconds (wait_time);
		// activePanel was already advanced, so activePanel - 1 is the panel just revealed.
		if (scr_Collect_manager.collection [activePanel - 1].isCollectFinish) {
			anim [activePanel - 1].Play ("Finish_collection_completed");
			StartCoroutine ("Star_Enabler", 0.8f);
		} else {
			StartCoroutine("Next_panel", 0);
		}
	}

	IEnumerator Star_Enabler(float wait_time){
		yield return new WaitForSeconds (wait_time);
		// Shows the star at the current index and resumes the panel chain.
		Stars [activeStars].SetActive (true);
		StartCoroutine("Next_panel", 0);
	}

}
