/*
 * Drives the menu scene through typed commands from Play and checks what its screens show and what
 * they write to PlayerPrefs. It covers the comic, the map and mode cards, the tester panel, weapon
 * and armour slots, the shop, store purchases, the tutorial and two editor commands. Each test
 * starts from the fresh menu that the Play constructor builds. Restart writes prefs and reloads
 * that scene without clearing earlier prefs, so a test can check what survives a reload. Several
 * tests go on into map1 through Launch and then read the in-game player and spawner.
 */
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Sets each given pref, reloads scene 0 and steps once as the Play constructor does, so the
    /// asserts see the reloaded menu. Prefs the test wrote earlier stay, which is how the comic and
    /// tutorial tests check that they show only once.
    /// </summary>
    static void Restart(params (string key, int value)[] prefs)
    {
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        Host.Load(0);
        Host.Step();
    }

    [Fact]
    public void Comic_pages_come_by_wait_time_then_the_play_button_and_it_shows_once()
    {
        // After the story click: at 1.5 s only page 1 is up. At 3.5 s page 3 is up but not the
        // play button. At 7.5 s the button is up, page 1 has faded under 0.05 and Comix_ is 1.
        Do("wait 0.1", "click Button_story", "wait 1.5");
        Assert.True(Active("Comix_page_1"));
        Assert.False(Active("Comix_page_2"));
        Do("wait 2");
        Assert.True(Active("Comix_page_3"));
        Assert.False(Active("Button_play_comix"));
        Do("wait 4");
        Assert.True(Active("Button_play_comix"));
        Assert.True(Get<Image>("Comix_page_1").crossFadeAlpha < 0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("Comix_"));
        // After the reload, Comix_ is still 1, so the comic panel stays off.
        Restart();
        Assert.False(Obj("Comix_panel").activeSelf);
    }

    [Fact]
    public void The_comic_play_button_starts_map1_in_the_standard_mode()
    {
        // 7.5 s after the story click is when the first test sees Button_play_comix appear; its
        // click loads map1 with map_ID 0 in the standard mode.
        Do("click Button_story", "wait 7.5", "click Button_play_comix", "wait 0.1");
        Assert.Equal("map1", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("map_ID"));
        Assert.Equal(ZombieSpawn.ZombieModes.StandartMode, Spawn.zombieModes);
    }

    [Fact]
    public void Map_cards_show_progress_and_locks_and_a_locked_card_does_nothing()
    {
        // Marking Map00 to Map08 gives the map 1 card "25%". Map 2 stays locked behind level 2 and
        // "City progress 75%", and a click on the locked card must not open panel_mode.
        for (int i = 0; i < 9; i++) PlayerPrefs.SetInt("Map0" + i, 1);
        Restart();
        Do("click Button_play", "wait 0.1");
        Assert.Equal("City", Text("Map_1/Text_name_map"));
        Assert.Equal("25%", Text("Map_1/Text_progress_map"));
        Assert.Equal("Need level: 2", Text("Map_2/Text_unlock_level"));
        Assert.Equal("City progress 75%", Text("Map_2/Text_unlock_progress"));
        Assert.True(Active("Map_2/Image_lock_level"));
        Do("click Map_2", "wait 0.1");
        Assert.False(Active("panel_mode"));
    }

    [Fact]
    public void An_open_card_lists_its_modes_with_their_records_and_back_returns_to_the_maps()
    {
        for (int i = 0; i < 9; i++) { PlayerPrefs.SetInt("Map0" + i, 1); PlayerPrefs.SetInt("doc_level_0" + i, 3); PlayerPrefs.SetInt("box_level_0" + i, 3); }
        // level_player 2 and the keys ending in "10" are read back by the second card's first
        // mode. Two stars fill 2/3 of image_stars, one document gives "1/3", no boxes give "0/3"
        // and dest 2 gives "2/4".
        Restart(("level_player", 2), ("stars_level_10", 2), ("doc_level_10", 1), ("dest_level_10", 2));
        Do("click Button_play", "wait 0.1");
        Assert.False(Active("Map_2/Image_lock_level"));
        Do("click Map_2", "wait 0.1");
        Assert.True(Active("panel_mode"));
        Assert.Equal("Village", Text("Text_map_name"));
        Assert.True(Active("Mode_Chuvak"));
        Assert.False(Active("Mode_Perevod"));
        Assert.True(Get<Button>("Mode_StandartMode").enabled);
        Assert.True(Get<Button>("Mode_OneWeapon").enabled);
        Assert.False(Get<Button>("Mode_LowHP").enabled);
        Assert.True(Active("Mode_LowHP/image_lock_mode"));
        // Nothing in this test set doc_level_max_10; opening the card wrote it as 3.
        Assert.Equal(3, PlayerPrefs.GetInt("doc_level_max_10"));
        Assert.Equal("Zombie Push", Text("Mode_StandartMode/text_name_mode"));
        Assert.Equal("Easy zombie push for warm-up", Text("Mode_StandartMode/text_info_mode"));
        Assert.Equal(2 / 3f, Get<Image>("Mode_StandartMode/image_stars").fillAmount, 3);
        Assert.Equal("1/3", Text("Mode_StandartMode/Text_doc"));
        Assert.Equal("0/3", Text("Mode_StandartMode/Text_box"));
        Assert.Equal("2/4", Text("Mode_StandartMode/Text_dest"));
        // The expected scroll height is 5 * 130 - 10, that is 640.
        Assert.Equal(5 * 130 - 10, Get<RectTransform>("scrol_select_mode").sizeDelta.y);
        // Cancel returns to panel_map and hides both the mode panel and the cancel button itself.
        Do("click Button_cancel_mode");
        Assert.True(Active("panel_map"));
        Assert.False(Active("panel_mode"));
        Assert.False(Active("Button_cancel_mode"));
    }

    [Fact]
    public void A_mode_saves_its_settings_and_loads_its_map()
    {
        // All nine stars_level_0i keys already exist, so Launch's own fill leaves them as they
        // are. Perevod then writes zMode 5 with its HP, count and map prefs.
        for (int i = 0; i < 9; i++) PlayerPrefs.SetInt("stars_level_0" + i, 1);
        Restart();
        Launch(0, "Perevod");
        Assert.Equal("map1", Application.loadedLevelName);
        Assert.Equal(5, PlayerPrefs.GetInt("zMode"));
        Assert.Equal(20f, PlayerPrefs.GetFloat("zMode5HP"));
        Assert.Equal(6, PlayerPrefs.GetInt("zMode5All"));
        Assert.Equal(2, PlayerPrefs.GetInt("zMode5Map"));
        // Without the tester's override the key the map reads says so.
        Assert.True(PlayerPrefs.HasKey("zChangeSpawn"));
        Assert.False(PlayerPrefs.HasKey("ZChangeSpawn"));
    }

    [Fact]
    public void The_tester_panel_overrides_the_waves_per_map()
    {
        // Switching Toggle_test shows ChangeGroup. Each typed field is saved at once under its key
        // with suffix 0.
        Do("toggle Toggle_test");
        Assert.True(Active("ChangeGroup"));
        Do("type InputField_waves 2", "type InputField_zombies 5", "type InputField_count 3");
        Assert.Equal((2, 5, 3), (PlayerPrefs.GetInt("testWaves0"), PlayerPrefs.GetInt("testZombiesOnWave0"), PlayerPrefs.GetInt("testMaxZombies0")));
        // After the reload the fields are filled back from those prefs. The toggle is switched
        // again before Launch, and the run uses the override: zChangeSpawn 1, two waves of five
        // zombies each and at most three on the map.
        Restart();
        Assert.Equal("2", Get<InputField>("InputField_waves").text);
        Assert.Equal("3", Get<InputField>("InputField_count").text);
        Do("toggle Toggle_test");
        Launch(0, "StandartMode");
        Assert.Equal(1, PlayerPrefs.GetInt("zChangeSpawn"));
        Assert.Equal(new[] { 5, 5 }, Spawn.zombieWavesRandom);
        Assert.Equal(3, Spawn.MaxZombiesOnTheMap);
    }

    [Fact]
    public void A_slot_button_then_an_owned_weapon_fills_that_slot_and_the_map_holds_it()
    {
        // Rifle and shotgun are owned, with 40 and 10 rounds. With level_player unset, the Magnum
        // card reads locked in red and the unowned Minigun icon is black.
        Restart(("weapon_buy_1_0", 1), ("weapon_buy_2_0", 1), ("ammo_weapon_1_0", 40), ("ammo_weapon_2_0", 10));
        Assert.Equal("LOCK - Need level 2", Text("Magnum/name_element"));
        Assert.Equal(Color.red, Get<Text>("Magnum/name_element").color);
        Assert.Equal(Color.black, Get<Image>("icon_Minigun").color);
        var audio = Get<AudioSource>("Main Camera");
        // A slot button followed by an owned card puts the card's id 10 into slot_2. The slot
        // shows the card's icon, the card shows selected, the equip clip plays once and the weapon
        // panel closes.
        Do("click Slot_weapon_2", "click Rifle");
        Assert.Equal(10, PlayerPrefs.GetInt("slot_2"));
        Assert.Equal("icon_Rifle", Get<Image>("Slot_weapon_2/Icon").sprite.name);
        Assert.True(Obj("Rifle/selected").activeSelf);
        Assert.Equal("equip", audio.clip.name);
        Assert.Equal(1, audio.plays);
        Assert.False(Active("panel_button_weapon"));
        var menu = Get<menu>("Main Camera");
        // Only the slot just filled keeps color_Active.
        Assert.Equal(menu.color_Active, Get<Image>("Slot_weapon_2").color);
        Assert.Equal(menu.color_Deactive, Get<Image>("Slot_weapon_0").color);
        // Shotgun's id is 20; slot_0 is never written and reads 0.
        Do("click Slot_weapon_1", "click Shotgun");
        Assert.Equal(20, PlayerPrefs.GetInt("slot_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("slot_0"));
        // Opening a slot and closing without a choice also drops the highlight from slot 2.
        Do("click Slot_weapon_1", "click Button_close_weapons");
        Assert.Equal(menu.color_Deactive, Get<Image>("Slot_weapon_2").color);
        Launch(0, "StandartMode");
        Do("wait 0.1");
        // Ammo reads reserve | clip, and changing weapon goes slot 0, 1, 2. Slot 0 shows "999 |
        // 17". The shotgun's 10 rounds fill a clip of 4, giving "6 | 4". The rifle's 40 fill a
        // clip of 30, giving "10 | 30".
        Assert.Equal("999 | 17", Text("Text_ammo"));
        Do("click Button_change_weapon", "wait 0.1");
        Assert.Equal("6 | 4", Text("Text_ammo"));
        Do("click Button_change_weapon", "wait 0.1");
        Assert.Equal("10 | 30", Text("Text_ammo"));
    }

    [Fact]
    public void In_the_shop_view_a_weapon_card_shows_its_panel_and_ammo()
    {
        Restart(("level_player", 3));
        // In the shop view a card click fills Parameters_weapon instead of equipping, so slot_0
        // stays 0.
        Do("click Button_shop", "click Rifle");
        Assert.True(Active("Parameters_weapon"));
        Assert.Equal("icon_Rifle", Get<Image>("icon_score_weapon").sprite.name);
        Assert.Equal("Rifle", Text("Text_Name_Weapon"));
        Assert.Equal("Ammo\n0", Text("text_ammo"));
        Assert.Equal("$40 for 25 rounds", Text("Text_price_ammo"));
        Assert.Equal(0, PlayerPrefs.GetInt("slot_0"));
        Assert.True(Active("Carbine/text_new"));
        // Viewing Carbine clears its "new" badge and stores 2 under recently_opened_1_1.
        Do("click Carbine");
        Assert.False(Active("Carbine/text_new"));
        Assert.Equal(2, PlayerPrefs.GetInt("recently_opened_1_1"));
        // The pistol has no ammo to sell, so it shows "---" and the buy button is hidden.
        Do("click Pistol");
        Assert.Equal("Ammo\n---", Text("text_ammo"));
        Assert.False(Active("button_buy_ammo"));
        Do("click Shotgun");
        Assert.True(Active("Text_price_ammo"));
        Assert.Equal("$60 for 25 rounds", Text("Text_price_ammo"));
    }

    [Fact]
    public void Armour_in_two_slots_sets_the_players_hp_protection_and_speed()
    {
        // Opening armour slot 1 shows the vest's bar full. The vest has id 10, and the gloves have
        // id 40 and show on Icon_2 of slot 4.
        Do("click Slot_armor_1");
        Assert.Equal(1f, Get<Image>("Vest/bar_hp").fillAmount, 3);
        Do("click Vest");
        Assert.Equal(10, PlayerPrefs.GetInt("slot_armor_1"));
        Assert.Equal("icon_Vest", Get<Image>("Slot_armor_1/Icon").sprite.name);
        Assert.False(Active("panel_button_armor"));
        Do("click Slot_armor_4", "click Gloves");
        Assert.Equal(40, PlayerPrefs.GetInt("slot_armor_4"));
        Assert.Equal("icon_Gloves", Get<Image>("Slot_armor_4/Icon_2").sprite.name);
        Do("click Slot_armor_4");
        Assert.True(Active("Gloves/image_selected"));
        Do("wait 0.1");
        // Integer arithmetic in this order: 500 * 280 = 140000, / 3 = 46666, / 100 = 466. Dividing
        // 280 by 3 first would give 465.
        Assert.Equal(500 * (100 + 80 + 100) / 3 / 100, PlayerPrefs.GetInt("move_speed_player"));
        Launch(0, "StandartMode");
        // HP is 620 = 100 + 500 + 20. A hit of 100 takes off 94, leaving 526.
        Assert.Equal(100 + 500 + 20, Player.player_HP);
        Player.ApplyDamage(100);
        Assert.Equal(620 - 94, Player.player_HP);
    }

    [Fact]
    public void In_the_shop_view_an_armour_card_shows_its_preview_and_name()
    {
        // In the shop, the vest card shows the vest preview and the boots card shows the shared
        // helmet/boots/gloves preview with the boots icon. Neither card equips.
        Do("click Button_shop", "click Slot_armor_0", "click Vest");
        Assert.True(Active("icon_score_armor_vest"));
        Assert.False(Active("icon_score_armor_helemt_boots_gloves"));
        Assert.True(Active("Parameters_armor"));
        Assert.Equal("Vest", Text("text_name_armor"));
        Do("click Boots");
        Assert.True(Active("icon_score_armor_helemt_boots_gloves"));
        Assert.Equal("icon_Boots", Get<Image>("icon_score_armor_helemt_boots_gloves").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("slot_armor_0"));
    }

    [Fact]
    public void A_purchase_is_unpaid_unless_the_store_took_payment()
    {
        // Buttons 0 and 9 credit nothing before MarkPaid. Once SKU_money_100 is marked, button 0
        // credits 100 premium, sets no_ads and hides the banner. SKU_level_up with button 10
        // raises level_player to 1.
        Do("click Button_buy_0", "click Button_buy_9");
        Assert.Equal(0, PlayerPrefs.GetInt("pl_prem_cr"));
        Assert.Equal(0, PlayerPrefs.GetInt("no_ads"));
        Assert.Equal(0, PlayerPrefs.GetInt("percent_25_damage"));
        OpenIAB.MarkPaid(Billing.SKU_money_100);
        Do("click Button_buy_0");
        Assert.Equal(100, PlayerPrefs.GetInt("pl_prem_cr"));
        Assert.Equal(1, PlayerPrefs.GetInt("no_ads"));
        Assert.Contains("HideBannerAd", AdmobAd.calls);
        OpenIAB.MarkPaid(Billing.SKU_level_up);
        Do("click Button_buy_10");
        Assert.Equal(1, PlayerPrefs.GetInt("level_player"));
    }

    [Fact]
    public void The_shop_sells_open_affordable_items_once_and_rounds_by_25()
    {
        Restart(("player_cr", 1000), ("pl_prem_cr", 30), ("level_player", 3));
        (int, int) Money() { return (PlayerPrefs.GetInt("player_cr"), PlayerPrefs.GetInt("pl_prem_cr")); }
        // The rifle costs 500, leaving (500, 30). A repeat buy and tries at Minigun and Shotgun
        // change neither money nor ownership. The Carbine then costs 25 premium, leaving 5.
        Do("click Button_shop", "click Rifle", "click Button_buy_weapon", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("weapon_buy_1_0"));
        Assert.Equal(Color.white, Get<Image>("icon_Rifle").color);
        Assert.Equal((500, 30), Money());
        Do("click Button_buy_weapon", "click Minigun", "click Button_buy_weapon", "click Shotgun", "click Button_buy_weapon");
        Assert.Equal((500, 30), Money());
        Assert.Equal(0, PlayerPrefs.GetInt("weapon_buy_3_0") + PlayerPrefs.GetInt("weapon_buy_2_0"));
        Do("click Carbine", "click Button_buy_weapon");
        Assert.Equal((500, 5), Money());
        Do("click Slot_armor_1", "click Vest", "click Button_buy_armor", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("armor_buy_1_0"));
        Assert.Equal(Color.white, Get<Image>("icon_Vest").color);
        Do("click Rifle", "click button_buy_ammo", "click button_buy_ammo");
        // 500 minus the vest minus two ammo buys at $40 is 320, so the vest costs 100; each ammo
        // buy adds 25 rounds, giving 50.
        Assert.Equal((320, 5), Money());
        Assert.Equal("Ammo\n50", Text("text_ammo"));
        Assert.Equal(50, PlayerPrefs.GetInt("ammo_weapon_1_0"));
    }

    [Fact]
    public void The_tutorial_leads_through_its_steps_once()
    {
        // Comix_ 1 skips the comic, so the tutorial starts: its hand sits under Button_play and
        // Map_1 is disabled.
        Restart(("Comix_", 1));
        int plays = 0;
        // Counts real clicks on Button_play, showing the tutorial passes its one click through
        // exactly once.
        Get<Button>("Button_play").onClick.AddListener(() => plays++);
        Assert.Equal("Button_play", Obj("Hand(Clone)").transform.parent.name);
        Assert.False(Get<Button>("Map_1").enabled);
        Do("click Button_play");
        Assert.Equal(1, plays);
        Assert.True(Active("panel_map"));
        Assert.Equal("Choose a map", Text("Text_assistant"));
        Assert.False(Active("Hand(Clone)"));
        // After 2.1 s the hand moves under Map_1 and a circle shows.
        Do("wait 2.1");
        Assert.Equal("Map_1", Obj("Hand(Clone)").transform.parent.name);
        Assert.True(Active("Circle(Clone)"));
        // Choosing Map_1 ends the step: Map_2 is enabled and Tutorial_0 is 1, so after the reload
        // no hand is made.
        Do("click Map_1", "wait 0.1");
        Assert.True(Active("panel_mode"));
        Assert.True(Get<Button>("Map_2").enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_0"));
        Restart();
        Assert.Null(Obj("Hand(Clone)"));
    }

    [Fact]
    public void Editor_commands_fill_the_weapon_names()
    {
        var modes = Get<Modes>("Main Camera");
        // Cleared first, so the assert shows the camera's context command rebuilt the array.
        modes.weapons = null;
        Do("context Main Camera Обновить названия оружий");
        Assert.Equal(new[] { "Pistol", "Magnum", "Rifle", "Carbine", "Shotgun", "Minigun" }, modes.weapons);
        // Loads map1 so a Player exists for the second context command, which fills name_weapon
        // entries such as "rifle_3".
        Host.Load("map1");
        Do("context Player Добавить имена оружий");
        Assert.Equal("rifle_3", Player.weapon[1].name_weapon[3]);
    }
}
