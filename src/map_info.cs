/*
 * Drives one map entry in a menu. On Start it reads saved per-mode results from PlayerPrefs for
 * the modes enabled on this map, and averages four ratios into a progress fraction shown as a
 * percentage. After each enable, Update runs the lock check once, using the player level and the
 * progress of the map_info held in map_info_scr. click_button only records a pending click. The
 * next Update then switches menu panels, unlocks mode buttons, hands per-mode limits to each
 * mode_info, resizes the mode list and saves map_ID. A button_ID of 99 means no click is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class map_info : MonoBehaviour {
    [Header("Разрушимых объектов на уровне (всего)")]
    public int dest_level;

    [Header("-------------------------------------------------------")]
    public int map_ID;
    public int level_unlock;
    public string name_map;
    public bool StandartMode;
    public bool OneWeapon;
    public bool LowHP;
    public bool Kanistru;
    public bool Chuvak;
    public bool Perevod;
    public bool Fat_boss;
    public bool TimeSurvive;
    public bool Endless;
    /// <summary>
    /// OnEnable sets this and the lock check clears it, so the check runs once per enable, not
    /// every frame.
    /// </summary>
    bool start_e;
    int button_ID;

    int level_complete;
    int doc_level_mas;
    int doc_level_max;
    int box_level_mas;
    int dest_level_mas;

    public float progress_map;

    public Text Text_unlock_level;
    public Text Text_unlock_progress;
    public Text Text_name_map;
    public Text Text_progress_map;
    public Image Image_lock_level;
    public map_info map_info_scr;

    menu menu_scr;

    [Header("Настройка количества документов для режимов")]
    public parametrs_mode[] setting_parametrs_mode = new parametrs_mode[9];

    /// <summary>
    /// Mode flags in a fixed order; the index i is appended to every PlayerPrefs key, so map 3,
    /// mode 1 reads "Map31".
    /// </summary>
    bool[] temp_mode = new bool[9];

    // Use this for initialization
    void Start() {
        menu_scr = Camera.main.GetComponent<menu>();
        button_ID = 99;

        Text_name_map.text = name_map + "";

        temp_mode[0] = StandartMode;
        temp_mode[1] = OneWeapon;
        temp_mode[2] = LowHP;
        temp_mode[3] = Kanistru;
        temp_mode[4] = Chuvak;
        temp_mode[5] = Perevod;
        temp_mode[6] = Fat_boss;
        temp_mode[7] = TimeSurvive;
        temp_mode[8] = Endless;

        // Counts the enabled modes; it becomes the divisor of the completion ratio.
        int temp_compl = 0;
        for (int i = 0; i < temp_mode.Length; i++)
        {
            if (temp_mode[i])
            {
                level_complete += PlayerPrefs.GetInt("Map" + map_ID + i);
                doc_level_mas += PlayerPrefs.GetInt("doc_level_" + map_ID + i);   
                doc_level_max += setting_parametrs_mode[i].doc_level;
                box_level_mas += PlayerPrefs.GetInt("box_level_" + map_ID + i);
                dest_level_mas += PlayerPrefs.GetInt("dest_level_" + map_ID + i);
                temp_compl++;
            }
        }
        // Each of the four ratios weighs a quarter. The box and destruction ratios divide by all
        // nine modes, not only the enabled ones. Example: two enabled modes, one complete (0.5), 5
        // of 10 documents (0.5), no boxes or destruction gives 0.25.
        progress_map = (level_complete * 1f / temp_compl + doc_level_mas / (doc_level_max * 1f) + box_level_mas / (3f * temp_mode.Length) + dest_level_mas / (dest_level * temp_mode.Length * 1f))/4;
        // Truncates to one decimal place, so 0.2567 becomes 256 / 10 = 25.6%.
        Text_progress_map.text = (int)(progress_map * 1000f) / 10f + "%";
    }

    void OnEnable() {
        start_e = true;
    }

    // Update is called once per frame
    void Update() {
        if (start_e) {
            if (Image_lock_level != null)
            {
                if (PlayerPrefs.GetInt("level_player") >= level_unlock)
                {
                    Text_unlock_level.gameObject.SetActive(false);
                }
                else
                {
                    Text_unlock_level.text = "Need level: " + level_unlock;
                }

                Debug.Log(map_info_scr.progress_map);
                // The 75% requirement is checked against the other map held in map_info_scr, not
                // against this one.
                if (map_info_scr.progress_map >= 0.75f)
                {
                    Text_unlock_progress.gameObject.SetActive(false);
                }
                else
                {
                    Text_unlock_progress.text = map_info_scr.name_map + " progress 75%";
                }

                // The lock image stays visible while either hint text is still active.
                Image_lock_level.gameObject.SetActive(Text_unlock_level.gameObject.activeInHierarchy || Text_unlock_progress.gameObject.activeInHierarchy ? true : false);
            }

            start_e = false;
        }

        // A pending click is handled here in Update, not in click_button.
        if (button_ID != 99) {
            menu_scr.Button_cancel_mode.gameObject.SetActive(true);
            menu_scr.Button_cancel.gameObject.SetActive(false);
            menu_scr.panel_map.SetActive(false);
            menu_scr.panel_mode.SetActive(true);
            menu_scr.Text_map_name.text = name_map;

            menu_scr.Progress_bar = progress_map;

            // Every mode button except the first starts disabled, so mode 0 is always selectable.
            for (int i = 1; i < temp_mode.Length; i++)
            {
                menu_scr.scrol_select_mode.transform.GetChild(i).GetComponent<Button>().enabled = false;
            }

            for (int i = 0; i < temp_mode.Length; i++)
            {
                menu_scr.scrol_select_mode.transform.GetChild(i).gameObject.SetActive(temp_mode[i]);

                if (temp_mode[i])
                {
                    // A mode with stars enables its own button and the next enabled mode's button.
                    // Example: modes 0, 2 and 5 enabled and stars in mode 0 enables button 2. The
                    // last mode never unlocks another.
                    if (PlayerPrefs.GetInt("stars_level_" + map_ID + i) > 0 & i != temp_mode.Length - 1)
                    {
                        menu_scr.scrol_select_mode.transform.GetChild(i).GetComponent<Button>().enabled = true;

                        for (int j = i + 1; j < temp_mode.Length; j++)
                        {
                            if (temp_mode[j])
                            {
                                menu_scr.scrol_select_mode.transform.GetChild(j).GetComponent<Button>().enabled = true;
                                break;
                            }
                        }
                    }

                    // Saves the configured document maximum per map and mode, alongside the values
                    // pushed to mode_info below.
                    PlayerPrefs.SetInt("doc_level_max_" + map_ID + i, setting_parametrs_mode[i].doc_level);
                    menu_scr.scrol_select_mode.transform.GetChild(i).GetComponent<mode_info>().temp_doc_level_max = setting_parametrs_mode[i].doc_level;
                    menu_scr.scrol_select_mode.transform.GetChild(i).GetComponent<mode_info>().dest_level_max = dest_level;
                    // Flags the mode_info to load its data with the limits just assigned.
                    menu_scr.scrol_select_mode.transform.GetChild(i).GetComponent<mode_info>().load_info_mode = true;
                }
            }

            // Resets the list to its top before resizing.
            menu_scr.scrol_select_mode.transform.localPosition = new Vector2(0, 0);
            Recalculate_length_RectTransform(menu_scr.scrol_select_mode.gameObject.GetComponent<RectTransform>());

            PlayerPrefs.SetInt("map_ID", map_ID);
            // Clearing the flag makes this block run once per click.
            button_ID = 99;
        }
    }

    public void click_button()
    {
        // A map with a lock image accepts clicks only once that image is hidden; a map without one
        // always accepts them.
        menu_scr.Progress_bar_temp = 0;
        if (Image_lock_level != null)
        {
            if (!Image_lock_level.gameObject.activeInHierarchy)
            {
                button_ID = 1;
            }
        }
        else
        {
            button_ID = 1;
        }
    }

    /// <summary>
    /// Sets the height to fit the active children: each adds cell height plus spacing, and the last
    /// spacing is removed. Example: 3 active children, cell 100, spacing 10 gives 330 - 10 = 320.
    /// </summary>
    public void Recalculate_length_RectTransform(RectTransform rectTransform)
    {
        float temp_length = 0;
        GridLayoutGroup gridLayoutGroup = rectTransform.GetComponent<GridLayoutGroup>();

        for (int i = 0; i < rectTransform.transform.childCount; i++)
        {
            if (rectTransform.transform.GetChild(i).gameObject.activeSelf)
            {
                temp_length += gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y;
            }
        }

        temp_length -= gridLayoutGroup.spacing.y;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, temp_length);
    }
}
