/*
 * Builds the main menu scene on one camera that carries menu, Modes, Billing and UI_training, plus
 * a canvas of panels whose buttons call those components. The tables at the top drive the five map
 * cards, six weapon cards and five armour cards. Play, the map cards and the cancel-mode button
 * are collected into one list. The tutorial gets that list along with a Button_event added to each
 * button, in the same order. Loop lambdas copy their index first, so each button sends its own
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>Scene 0, "menu", as its Unity scene holds it: inspector values, references and button wiring.</summary>
public static class MenuScene
{
    /// <summary>
    /// The index is map_ID, and MapModes is read at the same index, so the two arrays must stay the
    /// same length.
    /// </summary>
    static readonly string[] MapNames = { "City", "Village", "Port", "Station", "Train" };
    /// <summary>
    /// 511 sets bits 0 to 8, all nine modes; 31 sets bits 0 to 4; 449 = 256 + 128 + 64 + 1 sets
    /// bits 0, 6, 7 and 8.
    /// </summary>
    static readonly int[] MapModes = { 511, 31, 31, 449, 449 }; // bit i: mode i enabled
    /// <summary>
    /// Weapon cards in display order. The index is the weapon's number within its type, so each
    /// type restarts at 0.
    /// </summary>
    static readonly (slot_info.weapon_type type, int index, string name, float price, int level, float damage, float rate, float reload, int clip)[] Weapons =
    {
        (slot_info.weapon_type.Пистолет, 0, "Pistol", 0, 0, 70, 0.3f, 1.5f, 17),
        (slot_info.weapon_type.Пистолет, 1, "Magnum", 300, 2, 140, 0.4f, 1.8f, 7),
        (slot_info.weapon_type.Автомат, 0, "Rifle", 500, 0, 150, 0.1f, 2f, 30),
        (slot_info.weapon_type.Автомат, 1, "Carbine", 900, 3, 90, 0.08f, 2f, 40),
        (slot_info.weapon_type.Дробовик, 0, "Shotgun", 700, 1, 1100, 0.8f, 3f, 4),
        (slot_info.weapon_type.Пулемет, 0, "Minigun", 2000, 5, 320, 0.05f, 4f, 50),
    };
    /// <summary>
    /// Armour cards in display order. Price and unlock level come from the position instead, as 100
    /// * i and i.
    /// </summary>
    static readonly (slot_armor_info.weapon_type type, string name, float hp, float defense, float mobility)[] Armors =
    {
        (slot_armor_info.weapon_type.Шлем, "Cap", 100, 0, 100),
        (slot_armor_info.weapon_type.Жилет, "Vest", 500, 5, 80),
        (slot_armor_info.weapon_type.Штаны, "Pants", 50, 2, 90),
        (slot_armor_info.weapon_type.Ботинки, "Boots", 30, 1, 100),
        (slot_armor_info.weapon_type.Рукавицы, "Gloves", 20, 1, 100),
    };

    public static void Make()
    {
        var cam = Go("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // This AudioSource becomes the menu's audio_s.
        var audio = cam.AddComponent<AudioSource>();
        var m = cam.AddComponent<menu>();
        var modes = cam.AddComponent<Modes>();
        var billing = cam.AddComponent<Billing>();
        var training = cam.AddComponent<UI_training>();
        // Modes keeps a reference to the menu and wave sizes of 2 and 3.
        modes.menuClass = m;
        modes.ZombiesOnWaves = new[] { 2, 3 };
        m.audio_s = audio;
        m.clip_equipment = new AudioClip("equip");
        m.color_Active = new Color(1, 0.8f, 0);
        m.color_Deactive = new Color(0.3f, 0.3f, 0.3f);
        m.price_ammo = new[] { 0, 40, 60, 120 };

        var canvas = Ui("Canvas", null).transform;
        // Collects, in the order they are added, the buttons the tutorial gets.
        var buttons = new List<Button>();

        // The comic: on a first start its panel offers the story; the Disabler hides it once seen.
        var comixPanel = Ui("Comix_panel", canvas);
        // The key Comix_ with count 1 is the same pair the tutorial's main step uses as
        // Active_PlPrefs and Active_PP_int.
        comixPanel.AddComponent<Disabler>().pprefs = "Comix_";
        comixPanel.GetComponent<Disabler>().count_i = 1;
        var comixObj = Off(Img("Comix", comixPanel.transform)).gameObject;
        var comix = comixObj.AddComponent<Comix>();
        comix.comixs = new RectTransform[3];
        comix.wait_time = new[] { 1f, 1f, 1f };
        // Pages are numbered 1 to 3 in their names but stored at 0 to 2, and wait_time has one
        // entry per page.
        for (int i = 0; i < 3; i++) comix.comixs[i] = Img("Comix_page_" + (i + 1), comixObj.transform).rectTransform;
        comix.button_play = Btn("Button_play_comix", comixObj.transform, comix.Start_Scene);
        // The story button only shows the comic; the comic's own play button calls Start_Scene.
        Btn("Button_story", comixPanel.transform, () => comixObj.SetActive(true));

        // Main buttons.
        var play = Btn("Button_play", canvas, () => m.menu_button(0), 0, -200);
        buttons.Add(play);
        // Cancel hides the map panel directly instead of calling menu_button.
        m.Button_cancel = Btn("Button_cancel", canvas, () => m.panel_map.SetActive(false), -300, 200);

        // Maps.
        m.panel_map = Off(Ui("panel_map", canvas));
        map_info previous = null;
        var maps = new List<Button>();
        // Cards sit at x = -400 to 400 in steps of 200. Map id unlocks at level 2 * id (0, 2, 4,
        // 6, 8), and each card links to the previous card, the first to null.
        for (int id = 0; id < MapNames.Length; id++)
        {
            var card = Img("Map_" + (id + 1), m.panel_map.transform, -400 + 200 * id, 0).gameObject;
            var info = card.AddComponent<map_info>();
            var button = card.AddComponent<Button>();
            button.onClick.AddListener(info.click_button);
            maps.Add(button);
            info.map_ID = id;
            info.name_map = MapNames[id];
            info.level_unlock = 2 * id;
            info.dest_level = 4;
            info.map_info_scr = previous;
            bool[] flags = new bool[9];
            // Bit i of the mask becomes flag i, so Station's 449 turns on StandartMode, Fat_boss,
            // TimeSurvive and Endless.
            for (int i = 0; i < 9; i++) flags[i] = (MapModes[id] & (1 << i)) != 0;
            info.StandartMode = flags[0]; info.OneWeapon = flags[1]; info.LowHP = flags[2];
            info.Kanistru = flags[3]; info.Chuvak = flags[4]; info.Perevod = flags[5];
            info.Fat_boss = flags[6]; info.TimeSurvive = flags[7]; info.Endless = flags[8];
            // Each of the nine mode settings gets doc_level 3.
            for (int i = 0; i < 9; i++) info.setting_parametrs_mode[i] = new parametrs_mode { doc_level = 3 };
            info.Text_name_map = Label("Text_name_map", card.transform);
            info.Text_progress_map = Label("Text_progress_map", card.transform, "", 0, -30);
            info.Text_unlock_level = Label("Text_unlock_level", card.transform, "", 0, -60);
            info.Text_unlock_progress = Label("Text_unlock_progress", card.transform, "", 0, -90);
            // Only cards after the first get a lock image.
            if (id > 0) info.Image_lock_level = Img("Image_lock_level", card.transform);
            previous = info;
        }
        buttons.AddRange(maps);

        // Modes.
        m.panel_mode = Off(Ui("panel_mode", canvas));
        m.Text_map_name = Label("Text_map_name", m.panel_mode.transform, "", 0, 300);
        m.scrol_select_mode = Ui("scrol_select_mode", m.panel_mode.transform);
        var grid = m.scrol_select_mode.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(600, 120);
        grid.spacing = new Vector2(0, 10);
        // Nine mode cards, each named by its ZombieModes value and each passing its own index to
        // LoadMode.
        for (int i = 0; i < 9; i++)
        {
            int mode = i;
            // The -130 step equals the grid's 120 cell height plus 10 spacing.
            var card = Btn("Mode_" + (ZombieSpawn.ZombieModes)i, m.scrol_select_mode.transform, () => modes.LoadMode(mode), 0, -130 * i);
            var info = card.gameObject.AddComponent<mode_info>();
            info.TypeMode = (ZombieSpawn.ZombieModes)i;
            info.text_name_mode = Label("text_name_mode", card.transform);
            info.text_info_mode = Label("text_info_mode", card.transform, "", 0, -20);
            info.Text_doc = Label("Text_doc", card.transform, "", 100, -40);
            info.Text_box = Label("Text_box", card.transform, "", 200, -40);
            info.Text_dest = Label("Text_dest", card.transform, "", 300, -40);
            info.image_stars = Img("image_stars", card.transform);
            info.image_lock_mode = Img("image_lock_mode", card.transform);
            info.image_block = Img("image_block", card.transform);
        }
        // Cancel goes back through menu_button(0), the same call as Play.
        m.Button_cancel_mode = Off(Btn("Button_cancel_mode", canvas, () => m.menu_button(0), -300, 250));
        buttons.Add(m.Button_cancel_mode);

        // Equipment: the weapon slots and the weapon list.
        m.panel_weapon_icon = new Image[4];
        m.image_weapon_slots = new Image[4];
        // The weapon list panel starts active, unlike the armour list panel.
        m.panel_button_weapon = Ui("panel_button_weapon", canvas);
        for (int i = 0; i < 4; i++)
        {
            int slot = i;
            // Each slot button selects its slot and then opens the weapon list. Slots run down
            // from y = 200 in steps of 100.
            m.image_weapon_slots[i] = Btn("Slot_weapon_" + i, canvas, () => { m.slot_button(slot); m.panel_button_weapon.SetActive(true); }, 300, 200 - 100 * i).GetComponent<Image>();
            // Slots start in the inactive colour.
            m.image_weapon_slots[i].color = m.color_Deactive;
            m.panel_weapon_icon[i] = Img("Icon", m.image_weapon_slots[i].transform);
        }
        Btn("Button_close_weapons", m.panel_button_weapon.transform, () => m.panel_button_weapon.SetActive(false), 0, 300);
        m.pref_icon_weapon = new GameObject[Weapons.Length];
        for (int i = 0; i < Weapons.Length; i++)
        {
            var w = Weapons[i];
            var card = Img(w.name, m.panel_button_weapon.transform, 0, 200 - 100 * i).gameObject;
            var info = card.AddComponent<slot_info>();
            card.AddComponent<Button>().onClick.AddListener(info.active_slot);
            info.TypeWeapon = w.type; info.id_number_element = w.index; info.name_elemtnt = w.name;
            info.weapon_price = w.price; info.level_available = w.level; info.damage = w.damage;
            // Only the Carbine has a premium price, 25.
            info.weapon_price_prem = w.name == "Carbine" ? 25 : 0;
            info.fire_rate = w.rate; info.time_reload = w.reload; info.ammo_clip = w.clip;
            info.name_element = Label("name_element", card.transform);
            info.Text_Properties_1 = Label("Text_Properties_1", card.transform, "Damage");
            info.Text_Properties_2 = Label("Text_Properties_2", card.transform, "Rate");
            info.Text_Properties_3 = Label("Text_Properties_3", card.transform, "Reload");
            info.text_new = Label("text_new", card.transform, "new");
            info.selected = Img("selected", card.transform);
            info.icon_element = Img("icon_" + w.name, card.transform);
            info.icon_element.gameObject.AddComponent<Outline>();
            info.image_parameter = new[] { Img("bar_damage", card.transform), Img("bar_rate", card.transform), Img("bar_reload", card.transform) };
            // Cards use the menu's active colour, white when inactive, and black or white text.
            info.Color_Active = m.color_Active; info.Color_Deactive = Color.white;
            info.Color_Text_Active = Color.black; info.Color_Text_Deactive = Color.white;
            m.pref_icon_weapon[i] = card;
        }

        // The armour slots and list; the last slot holds the gloves' second icon.
        m.panel_armor_icon = new Image[6];
        m.panel_button_armor = Off(Ui("panel_button_armor", canvas));
        for (int i = 0; i < 5; i++)
        {
            int slot = i;
            // Armour slots pass 0 to 4 to the same slot_button that the weapon slots call with 0
            // to 3, then open the armour list.
            var button = Btn("Slot_armor_" + i, canvas, () => { m.slot_button(slot); m.panel_button_armor.SetActive(true); }, -300, 200 - 100 * i);
            m.panel_armor_icon[i] = Img("Icon", button.transform);
        }
        // The parent is the Slot_armor_4 button, reached through its icon, so Icon_2 sits 40 to
        // the right inside the fifth slot.
        m.panel_armor_icon[5] = Img("Icon_2", m.panel_armor_icon[4].transform.parent, 40);
        for (int i = 0; i < Armors.Length; i++)
        {
            var a = Armors[i];
            var card = Img(a.name, m.panel_button_armor.transform, 0, 200 - 100 * i).gameObject;
            var info = card.AddComponent<slot_armor_info>();
            card.AddComponent<Button>().onClick.AddListener(info.active_slot);
            info.TypeArmor = a.type; info.name_elemtnt = a.name; info.HP = a.hp; info.defense = a.defense; info.mobility = a.mobility;
            // Cap costs 0 at level 0, and each later card adds 100 and one level, up to Gloves at
            // 400 and level 4.
            info.armor_price = 100 * i; info.level_available = i;
            info.text_name_element = Label("text_name_element", card.transform);
            info.Text_Properties_1 = Label("Text_Properties_1", card.transform, "Defense");
            info.Text_Properties_2 = Label("Text_Properties_2", card.transform, "HP");
            info.Text_Properties_3 = Label("Text_Properties_3", card.transform, "Mobility");
            info.text_new = Label("text_new", card.transform, "new");
            info.image_selected = Img("image_selected", card.transform);
            info.icon_element = Img("icon_" + a.name, card.transform);
            info.image_parameter = new[] { Img("bar_defense", card.transform), Img("bar_hp", card.transform), Img("bar_mobility", card.transform) };
            info.Color_Active = m.color_Active; info.Color_Deactive = Color.white;
            info.Color_Text_Active = Color.black; info.Color_Text_Deactive = Color.white;
        }

        // The shop view.
        m.panel_score = Off(Ui("panel_score", canvas));
        Btn("Button_shop", canvas, () => m.panel_score.SetActive(true), 0, -300);
        Btn("Button_shop_close", m.panel_score.transform, () => m.panel_score.SetActive(false), 0, 300);
        m.Parameters_weapon = Off(Ui("Parameters_weapon", m.panel_score.transform));
        m.icon_score_weapon = Img("icon_score_weapon", m.Parameters_weapon.transform);
        m.Text_Name_Weapon = Label("Text_Name_Weapon", m.Parameters_weapon.transform);
        m.text_ammo = Label("text_ammo", m.Parameters_weapon.transform);
        m.button_buy_ammo = Btn("button_buy_ammo", m.Parameters_weapon.transform, m.buy_ammo);
        Btn("Button_buy_weapon", m.Parameters_weapon.transform, m.buy_weapon);
        m.Text_price_ammo = Label("Text_price_ammo", m.button_buy_ammo.transform);
        m.parameters_upgrades = Ui("parameters_upgrades", m.Parameters_weapon.transform);
        m.obj_hide_upgrades = Off(Ui("obj_hide_upgrades", m.Parameters_weapon.transform));
        m.Parameters_armor = Off(Ui("Parameters_armor", m.panel_score.transform));
        m.icon_score_armor_helemt_boots_gloves = Img("icon_score_armor_helemt_boots_gloves", m.Parameters_armor.transform);
        m.icon_score_armor_vest = Img("icon_score_armor_vest", m.Parameters_armor.transform);
        m.icon_score_armor_pants = Img("icon_score_armor_pants", m.Parameters_armor.transform);
        m.text_name_armor = Label("text_name_armor", m.Parameters_armor.transform);
        Btn("Button_buy_armor", m.Parameters_armor.transform, m.buy_armor);
        // A null click adds no listener.
        m.button_close_upgrades_armor = Btn("button_close_upgrades_armor", m.Parameters_armor.transform, null);
        m.obj_hide_upgrades_armor = Off(Ui("obj_hide_upgrades_armor", m.Parameters_armor.transform));
        m.parameters_upgrades_armor = Ui("parameters_upgrades_armor", m.Parameters_armor.transform);

        // In-app products.
        var products = Ui("panel_products", canvas, 0, -400);
        // Eleven product buttons, ids 0 to 10, at x = 0 to 600 in steps of 60.
        for (int i = 0; i <= 10; i++)
        {
            int id = i;
            Btn("Button_buy_" + i, products.transform, () => billing.buy_button(id), 60 * i);
        }

        // The tester panel.
        var tester = Ui("panel_test", canvas, 400, -400);
        var test = tester.AddComponent<TestZombies>();
        test.toggle = Ui("Toggle_test", tester.transform).AddComponent<Toggle>();
        // The toggle's value is ignored; every change calls OnToggleUse.
        test.toggle.onValueChanged.AddListener(on => test.OnToggleUse());
        test.ChangeGroup = Off(Ui("ChangeGroup", tester.transform));
        test.waves = Ui("InputField_waves", test.ChangeGroup.transform).AddComponent<InputField>();
        test.zombies = Ui("InputField_zombies", test.ChangeGroup.transform).AddComponent<InputField>();
        test.countZombies = Ui("InputField_count", test.ChangeGroup.transform).AddComponent<InputField>();
        // Each field calls its handler when editing ends and ignores the text it is given.
        test.waves.onEndEdit.AddListener(text => test.Waves());
        test.zombies.onEndEdit.AddListener(text => test.Zombies());
        test.countZombies.onEndEdit.AddListener(text => test.CountZombies());

        // The tutorial, shown once the comic has been seen.
        training.Canvas_tr = canvas;
        // Prefab sources are built with no parent, outside the canvas.
        training.pref_Hand_push = Host.MakePrefab(Img("Hand", null).gameObject);
        training.pref_Circle = Host.MakePrefab(Img("Circle", null).gameObject);
        var assistant = Ui("Assistant", null);
        assistant.AddComponent<Animator>();
        Img("Face", assistant.transform);
        Label("Text_assistant", Ui("Bubble", assistant.transform).transform);
        training.pref_Assistant = Host.MakePrefab(assistant);
        training.assistant_manager = new Assistant_manager { pos_UP = 100, pos_Down = -100 };
        training.individual_changes = new Individual_changes { Added_Buttons = new List<Individual_massives>() };
        training.all_buttons = buttons;
        // ConvertAll adds a Button_event to each collected button, so all_button_event keeps the
        // order of all_buttons.
        training.all_button_event = buttons.ConvertAll(b => b.gameObject.AddComponent<Button_event>());
        // One main step with three sub-steps: press Play, show a timed assistant message after 2,
        // then circle the first map card.
        training.main_Step = new List<Main_Step> { new Main_Step {
            main_step_name = "Menu", id_step = 0, Active_PlPrefs = "Comix_", Active_PP_int = 1,
            Step = new List<Steps> {
                new Steps { step_name = "Play", active_button = play, available_Buttons = new List<Button>() },
                new Steps { step_name = "Maps", isTime_assistant = true, wait_time = 2, isActive_assistant = true, string_assistant = "Choose a map", available_Buttons = new List<Button>() },
                new Steps { step_name = "Map", active_button = maps[0], available_Buttons = new List<Button>(), isActive_Circle = true, circle_object = maps[0].gameObject },
            } } };

        Host.ContextMenu(cam, "Обновить названия оружий");
    }
}
