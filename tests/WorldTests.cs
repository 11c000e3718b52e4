/*
 * Covers the in-map world: breakables, safes and documents with their HUD counters, the win and
 * loss finish screens, the pause shop, lighting per map and difficulty, the Train and Station
 * scenes, the simple spawner and small props. Most tests enter map1 through Launch. The scene
 * tests load Train, Station or Spawner directly and step the host themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Play
{
    /// <summary>
    /// Index 0 holds the documents and index 2 the safes, as the counters asserted below show.
    /// </summary>
    static colletion_items Collection(int i) { return Get<Collect_manager>("Main Camera").collection[i]; }

    [Fact]
    public void Breakables_break_safes_weaken_documents_are_collected_and_records_saved_on_a_win()
    {
        Launch(0, "StandartMode");
        // 301 damage breaks the shelf: its items hide at once, while the swap to Shelf_broken
        // needs a step, so the wait comes before that check.
        Obj("Shelf").SendMessage("ApplyDamage", 301);
        Assert.False(Obj("Shelf_items").activeSelf);
        Do("wait 0.1");
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(Obj("Shelf") == null);
        Assert.True(Active("Shelf_broken"));
        Assert.Equal("1/4", Text("Collections_HUD/BrokenObject_counter/text_count"));
        Assert.Equal("1/4", Text("text_count_BrokenObject"));

        var safe = Collection(2).content.First(s => s.activeSelf);
        // 60 damage hides the safe's sprite but keeps its object; 100 more breaks it.
        safe.SendMessage("ApplyDamage", 60);
        Assert.False(safe.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(safe.gameObject);
        safe.SendMessage("ApplyDamage", 100);
        Do("wait 0.1");
        Assert.Equal("1/3", Text("Collections_HUD/Safe_counter/text_count"));

        var docs = Collection(0).content.Where(d => d.activeSelf).ToArray();
        Assert.Equal(3, docs.Length);
        // Clicking the same document twice counts once.
        Do("click " + docs[0].name, "click " + docs[0].name);
        Assert.False(docs[0].activeSelf);
        Assert.Equal("1/3", Text("Collections_HUD/Document_counter/text_count"));
        foreach (var d in docs.Skip(1)) Do("click " + d.name);
        Assert.Equal("3/3", Text("Collections_HUD/Document_counter/text_count"));
        Assert.True(Collection(0).isCollectFinish);
        // The win saves the records as 3 documents, 1 broken object and 1 safe.
        Spawn.Finish(true);
        Assert.Equal((3, 1, 1), (PlayerPrefs.GetInt("doc_level_00"), PlayerPrefs.GetInt("dest_level_00"), PlayerPrefs.GetInt("box_level_00")));
    }

    [Fact]
    public async Task Four_safes_show_three_and_a_collection_without_a_counter_still_counts()
    {
        Launch(0, "StandartMode");
        var safes = Collection(2);
        // Keeps four safes, so each draw of three must leave exactly one hidden.
        safes.content = safes.content.Take(4).ToArray();
        for (int i = 0; i < 8; i++)
        {
            // Runs Initialize on a worker thread eight times. WhenAny returns draw itself only if
            // it ends within 5 s, and each draw must leave exactly three shown.
            var draw = Task.Run(safes.Initialize);
            Assert.Same(draw, await Task.WhenAny(draw, Task.Delay(5000)));
            Assert.Equal(3, safes.content.Count(s => s.activeSelf));
        }
        // A collection with no content and no counter still counts a Destroyed call, reaching 1.
        var plain = new colletion_items { type = Collection_item_types.BrokenObject, content = new GameObject[0] };
        plain.Initialize();
        plain.Destroyed();
        Assert.Equal(1, plain.count);
    }

    [Fact]
    public void The_won_finish_screen_adds_up_the_run_and_saves_stars_and_money()
    {
        PlayerPrefs.SetInt("expirians_50_percend", 1);
        Launch(0, "StandartMode");
        Do("click " + Collection(0).content.First(d => d.activeSelf).name);
        // 15 exp with the 50% bonus is 22.5, shown and saved as 22; money reads 110.
        Player.Kills = 2; Player.Exp = 15; Player.Money = 10;
        Spawn.Finish(true);
        Assert.Equal("2", Text("text_kills"));
        Assert.Equal("22 +50%", Text("text_exp"));
        Assert.Equal("110", Text("text_money"));
        Assert.Equal(22, PlayerPrefs.GetInt("player_expirians"));
        Do("wait 2");
        // After 2 s the documents panel shows one of three at 10 each.
        Assert.True(Active("Panel_Documents"));
        Assert.Equal("1/3", Text("Panel_Documents/count"));
        Assert.Equal("x   10 = 10", Text("Panel_Documents/award"));
        Assert.True(Active("Star_0"));
        Do("wait 2");
        // Total 120 = 110 + the 10 award, saved to player_cr, with the first star saved and Map00
        // marked.
        Assert.Equal("Total: 120", Text("text_total_money"));
        Assert.True(Active("text_total_money"));
        Assert.Equal(120, PlayerPrefs.GetInt("player_cr"));
        Assert.Equal(1, PlayerPrefs.GetInt("stars_level_00"));
        Assert.Equal(1, PlayerPrefs.GetInt("Map00"));
    }

    [Fact]
    public void The_lost_finish_screen_shows_an_ad_unless_paid_saves_the_total_and_restarts()
    {
        Launch(0, "StandartMode");
        Player.Money = 7;
        // The loss shows an interstitial and saves the 7 money at once. After 2 s the total reads
        // 7, with no collections panel and no OK.
        Spawn.Finish(false);
        Assert.Contains("ShowInterstitialAd", AdmobAd.calls);
        Assert.Equal(7, PlayerPrefs.GetInt("player_cr"));
        Do("wait 2");
        Assert.Equal("Total: 7", Text("text_total_money"));
        Assert.False(Active("Collections"));
        Assert.False(Active("Button_ok"));
        var player = Obj("Player");
        // Restart reloads map1 with a new Player; the old reference now compares equal to null.
        Do("click Button_restart_finish");
        Assert.Equal("map1", Application.loadedLevelName);
        Assert.True(player == null && Obj("Player") != null);
        PlayerPrefs.SetInt("no_ads", 1);
        // Calls are cleared first, so with no_ads 1 the assert sees only the second loss, which
        // shows no interstitial.
        AdmobAd.calls.Clear();
        Do("wait 0.2");
        Spawn.Finish(false);
        Assert.DoesNotContain("ShowInterstitialAd", AdmobAd.calls);
    }

    [Fact]
    public void The_pause_shop_sells_ammo_and_explosives_and_converts_premium_money()
    {
        PlayerPrefs.SetInt("slot_1", 10);
        PlayerPrefs.SetInt("player_cr", 100);
        PlayerPrefs.SetInt("pl_prem_cr", 2);
        Launch(0, "StandartMode");
        // Pausing sets timeScale to 0. Slot 0 has no ammo to sell, so it shows "---" and no Buy
        // button.
        Do("wait 0.2", "click Button_pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("100$", Text("text_player_money"));
        Assert.Equal("Ammo: ---", Text("Slot_ammo_0/text_current_ammo"));
        Assert.Equal("Stock: 0", Text("Slot_stock_0/text_current_stock"));
        Do("click Slot_ammo_0");
        Assert.False(Active("Button_buy"));
        // Rifle ammo is 40 for 25 rounds: 100 → 60.
        Do("click Slot_ammo_1");
        Assert.Equal("Buy for 40", Text("text_button_buy"));
        Do("click Button_buy");
        Assert.Equal(60, PlayerPrefs.GetInt("player_cr"));
        Assert.Equal(25, PlayerPrefs.GetInt("ammo_weapon_1_0"));
        Assert.Equal("Ammo: 25", Text("Slot_ammo_1/text_current_ammo"));
        // A grenade costs 50: 60 → 10 with grenade_0 1. The second buy is refused at 10.
        Do("click Slot_stock_0", "click Button_buy");
        Assert.Equal((10, 1), (PlayerPrefs.GetInt("player_cr"), PlayerPrefs.GetInt("grenade_0")));
        Do("click Button_buy");
        Assert.Equal((10, 1), (PlayerPrefs.GetInt("player_cr"), PlayerPrefs.GetInt("grenade_0")));
        // Converting one premium gives 750: 10 → 760.
        Do("slide Slider_convertor 1", "click Button_convert", "wait 2");
        Assert.Equal((1, 760), (PlayerPrefs.GetInt("pl_prem_cr"), PlayerPrefs.GetInt("player_cr")));
        Assert.Equal("760$", Text("text_player_money"));
        Do("click Button_resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("panel_pause"));
    }

    [Fact]
    public void The_test_button_flashes_blood_and_the_pause_buttons_leave_the_run()
    {
        Launch(0, "StandartMode");
        // Button_test takes 10 HP (100 → 90) and flashes blood, which fades to 0 within 1 s.
        Do("wait 0.2", "click Button_test");
        Assert.Equal(90, Player.player_HP);
        Assert.True(Get<Image>("image_blood").crossFadeAlpha > 0.1f);
        Do("wait 1");
        Assert.Equal(0, Get<Image>("image_blood").crossFadeAlpha);
        var player = Obj("Player");
        // Restart from pause reloads map1 with a new Player and timeScale back at 1; Button_menu
        // does the same for the menu.
        Do("click Button_pause", "click Button_restart");
        Assert.Equal("map1", Application.loadedLevelName);
        Assert.True(player == null);
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.2", "click Button_pause", "click Button_menu");
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Lighting_follows_the_difficulty()
    {
        // Loads a map and steps once, so the asserts read its Light2dManager after the first step.
        Light2dManager Lights(string map)
        {
            Host.Load(map);
            Host.Step();
            return Get<Light2dManager>("Main Camera");
        }
        var normal = Lights("map1");
        // With Diffical_lvl unset, map1's walls and inner ambient take entry 1 of the manager's
        // colour arrays, and neither Fonar nor Lamps is on.
        Assert.Equal(normal.m_color_walls[1], Get<Light2D.LightObstacleSprite>("Wall").Color);
        Assert.Equal(normal.m_color_ambient_iner_light[1], Get<Light2D.LightSprite>("Ambient_iner").Color);
        Assert.False(Active("Fonar") || Active("Lamps"));
        // map3 turns both on; map2 disables the camera's lighting system.
        Lights("map3");
        Assert.True(Active("Fonar") && Active("Lamps"));
        Lights("map2");
        Assert.False(Get<Light2D.LightingSystem>("Main Camera").enabled);
        Assert.False(Active("Fonar"));
        // Diffical_lvl persists across loads: 2 turns the personal light red and 3 hides it.
        PlayerPrefs.SetInt("Diffical_lvl", 2);
        Lights("map1");
        Assert.Equal(Color.red, Get<Light2D.LightSprite>("Personal_light").Color);
        PlayerPrefs.SetInt("Diffical_lvl", 3);
        Lights("map1");
        Assert.False(Active("Personal_light"));
    }

    [Fact]
    public void Lightning_bursts_and_lamps_blink_only_while_allowed()
    {
        Host.Load("Train");
        var sky = Get<MeshRenderer>("Lightning");
        var lamp = Get<MeshRenderer>("Train_lamp_0");
        int flashes = 0, lampOff = 0;
        bool was = false;
        // Counts off-to-on edges of the Lightning renderer over 240 steps as flashes (2 to 6); the
        // lamp never turns off.
        for (int i = 0; i < 240; i++)
        {
            Host.Step();
            if (sky.enabled && !was) flashes++;
            was = sky.enabled;
            if (!lamp.enabled) lampOff++;
        }
        Assert.InRange(flashes, 2, 6);
        Assert.Equal(0, lampOff);
        // After key E, the lamp goes off at least once within 400 steps.
        Do("key E");
        for (int i = 0; i < 400; i++) { Host.Step(); if (!lamp.enabled) lampOff++; }
        Assert.True(lampOff > 0);
    }

    [Fact]
    public void The_camera_rests_then_shakes()
    {
        Host.Load("Train");
        var cam = Obj("Main Camera").transform;
        // The camera is still at the origin at 1.9 s and has moved by 2.5 s.
        Do("wait 1.9");
        Assert.Equal(Vector2.zero, (Vector2)cam.position);
        Do("wait 0.6");
        Assert.NotEqual(Vector2.zero, (Vector2)cam.position);
    }

    [Fact]
    public void The_train_starts_and_stops_its_scenery_wraps_and_its_doors_open_when_stopped()
    {
        Host.Load("Train");
        Host.Step();
        var doors = Get<Animator>("Door_left");
        var train = Get<Train_manager>("Train_manager");
        var scenery = Obj("Scenery_0").transform;
        Assert.True(doors.GetBool("isOpen"));
        // Doors start open; key E closes them and sets isMoving within 1.1 s.
        Do("key E", "wait 1.1");
        Assert.False(doors.GetBool("isOpen"));
        Assert.True(train.isMoving);
        bool wrapped = false;
        float x = scenery.position.x;
        // A jump of more than one unit to the right between steps counts as a wrap of Scenery_0.
        for (int i = 0; i < 500; i++) { Host.Step(); wrapped |= scenery.position.x > x + 1; x = scenery.position.x; }
        Assert.True(wrapped);
        // Key Q stops the train: 4 s later the doors are open, the lamp cannot blink and the
        // station scenery is in view under x 30. Animator_Messsage 0 then closes the doors.
        Do("key Q", "wait 4");
        Assert.True(doors.GetBool("isOpen"));
        Assert.False(Get<Lightning>("Train_lamp_0").isCanBlink);
        Assert.True(Active("Station_scenery") && Obj("Station_scenery").transform.position.x < 30);
        Do("event Train_manager Animator_Messsage 0");
        Assert.False(doors.GetBool("isOpen"));
    }

    [Fact]
    public void At_the_station_a_spent_wave_moves_the_train_and_kills_the_zombies_off_the_platform()
    {
        Host.Load("Station");
        // A null entry goes into the zombie list. The loop waits up to 300 steps for isCome, and
        // Remove then shows the entry was still there when the train came.
        Spawn.zombies.Add(null);
        var anim = Get<Animator>("Train_manager");
        bool came = false;
        for (int i = 0; i < 300 && !came; i++) { Host.Step(); came = anim.GetBool("isCome"); }
        Assert.True(came);
        Assert.True(Spawn.zombies.Remove(null));
        // Message 1 opens both doors. Message 0 closes them, after which either two zombies remain
        // or the player has two kills.
        Do("event Train_manager Animator_Messsage 1");
        Assert.True(Get<Animator>("Door_left").GetBool("isOpen") && Get<Animator>("Door_right").GetBool("isOpen"));
        Do("event Train_manager Animator_Messsage 0");
        Assert.False(Get<Animator>("Door_left").GetBool("isOpen"));
        Assert.True(Spawn.zombies.Count == 2 || Player.Kills == 2);
        // Killing all zombies clears isCome; key E sets it again.
        foreach (var z in Spawn.zombies.ToArray()) z.SendMessage("ApplyDamage", 100000);
        Do("wait 0.1");
        Assert.False(anim.GetBool("isCome"));
        Do("key E");
        Assert.True(anim.GetBool("isCome"));
    }

    [Fact]
    public void The_simple_spawner_sends_its_zombies_through_its_points()
    {
        // No zombie by 5.4 s. The first is at (-6, 7) by 5.6 s, the second at (0, 7) by 6.1 s, and
        // six are out by 9.1 s.
        Do("level Spawner", "wait 5.4");
        Assert.Empty(Host.FindAll("Zombie(Clone)"));
        Do("wait 0.2");
        Assert.Equal(new Vector2(-6, 7), (Vector2)Host.FindAll("Zombie(Clone)").Single().transform.position);
        Do("wait 0.5");
        Assert.Equal(new Vector2(0, 7), (Vector2)Host.FindAll("Zombie(Clone)")[1].transform.position);
        Do("wait 3");
        Assert.Equal(6, Host.FindAll("Zombie(Clone)").Count);
    }

    [Fact]
    public void Small_parts_keys_clicks_fading_decals_and_expected_rewards()
    {
        Launch(0, "StandartMode");
        // Map 0's standard mode expects 185 exp and 92.5 money, half the exp.
        Assert.Equal(185f, Spawn.MapExp);
        Assert.Equal(92.5f, Spawn.MapMoney);
        // Key B takes one point from the shelf's durability, down to 299.
        Do("key B");
        Assert.Equal(299, Get<Broken_Object>("Shelf").durability);
        // Console.Out is swapped to catch the "Clicked" line and restored in finally, so later
        // output is not lost.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { Do("click Clickable"); } finally { Console.SetOut(stdout); }
        Assert.Contains("Clicked", log.ToString());
        // A decal copied from the player's first decal fades to between 0.8 and 0.99 alpha at 2 s
        // and is destroyed by 5.1 s.
        var decal = UnityEngine.Object.Instantiate(Player.decalInst[0], Vector3.zero, Quaternion.identity);
        Do("wait 2");
        Assert.InRange(decal.GetComponent<SpriteRenderer>().color.a, 0.8f, 0.99f);
        Do("wait 3.1");
        Assert.True(decal == null);
        // Key M loads the menu.
        Do("key M", "wait 0.1");
        Assert.Equal("menu", Application.loadedLevelName);
    }
}
