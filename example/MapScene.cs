/*
 * Builds a playable map scene in code. Shared(mapId) makes the effect, zombie and throwable
 * prefabs, then the camera, which carries the UI, spawner, collection, camera-follow and lighting
 * components. It goes on to build the walled world, the player, the HUD, the pause shop and finish
 * panel, the parts the modes switch on, the breakables with their collections and the lights, with
 * difficulty chosen by mapId, and returns the ZombieSpawn. Make adds the station or train setup
 * for mapIds 3 and 4. MakeSpawner reuses map 0 with its wave lists emptied and adds a separate
 * spawn_zombie. The layer constants drive every layer mask set here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The map scenes (map_ID 0..4 at build index map_ID + 1) and "Spawner", as their Unity scenes hold
/// them. Layers: 0 walls, 2 pick-ups and documents (Ignore Raycast), 8 player and hostages,
/// 9 zombies, 10 breakables.
/// </summary>
public static class MapScene
{
    /// <summary>
    /// Layer numbers used by the objects and masks below. A mask bit is 1 &lt;&lt; layer, so
    /// pick-ups give 4, the player 256, zombies 512 and breakables 1024.
    /// </summary>
    const int Pickups = 2, PlayerLayer = 8, ZombieLayer = 9, BreakLayer = 10;
    /// <summary>
    /// Variant counts for the pistol, rifle, shotgun and minigun, in that order. Weapon makes every
    /// per-variant array of one weapon this long, so the pistol gets 8 sprites, spreads and sounds.
    /// </summary>
    static readonly int[] WeaponCounts = { 8, 9, 6, 5 };
    // The difficulty of map1, map2, map3, Station and Train.
    static readonly Light2dManager.difficult_states[] Difficulty = { Light2dManager.difficult_states.Normal,
        Light2dManager.difficult_states.Easy, Light2dManager.difficult_states.Hard, Light2dManager.difficult_states.Normal, Light2dManager.difficult_states.Hard };

    /// <summary>
    /// Every prefab starts as a root object at the origin with no parent before it is passed to
    /// Host.MakePrefab.
    /// </summary>
    static GameObject Prefab(string name) { return Host.MakePrefab(Go(name)); }
    static T With<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
    /// <summary>
    /// The renderer's sprite is a new Sprite named after the object, so placeholder art can be
    /// traced by name.
    /// </summary>
    static SpriteRenderer Sprite(GameObject g) { var s = g.AddComponent<SpriteRenderer>(); s.sprite = new Sprite(g.name); return s; }
    /// <summary>
    /// Builds an effect prefab whose dest_obj holds its time and fade flag. In Shared, blood gets
    /// 3, decals 5, the crater 10, the explosion 1 and fire 6.
    /// </summary>
    static GameObject Fx(string name, float time, bool fade = false)
    {
        var g = Prefab(name);
        Sprite(g);
        var d = g.AddComponent<dest_obj>();
        d.timer_dest = time; d.fade_out = fade;
        return g;
    }
    static BoxCollider2D Box(GameObject g, float w, float h) { var b = g.AddComponent<BoxCollider2D>(); b.size = new Vector2(w, h); return b; }
    /// <summary>
    /// Trigger is false by default, so only the callers that pass true, the pick-ups and the
    /// molotov, get trigger circles.
    /// </summary>
    static CircleCollider2D Circle(GameObject g, float r, bool trigger = false) { var c = g.AddComponent<CircleCollider2D>(); c.radius = r; c.isTrigger = trigger; return c; }
    /// <summary>
    /// Builds a solid wall with a tag naming its material, a w by h box, a sprite and a
    /// LightObstacleSprite. Shared later collects that LightObstacleSprite into the lighting
    /// manager's Walls.
    /// </summary>
    static GameObject Wall(string name, string tag, Transform parent, float x, float y, float w, float h)
    {
        var g = Go(name, parent, x, y);
        g.tag = tag;
        Box(g, w, h);
        Sprite(g);
        g.AddComponent<Light2D.LightObstacleSprite>();
        return g;
    }

    /// <summary>An inactive parent of trigger pick-ups that the mode switches on.</summary>
    static GameObject PickUps(string name, string item, Transform world, float[,] at)
    {
        var parent = Off(Go(name, world));
        for (int i = 0; i < at.GetLength(0); i++)
        {
            // Each row of at holds one item's local x and y, so a 3-by-2 array gives items item0
            // to item2. Each is tagged Mode_objects on the pick-up layer, with a 0.3 trigger
            // circle.
            var g = Go(item + i, parent.transform, at[i, 0], at[i, 1]);
            g.tag = "Mode_objects"; g.layer = Pickups;
            Sprite(g); Circle(g, 0.3f, true);
        }
        return parent;
    }

    /// <summary>
    /// Builds a zombie prefab with a 0.4 solid circle, drag 5 and a Body child whose sprite becomes
    /// body. All stats are shared except hp, exp and money: the plain zombie gets 100, 10 and 5,
    /// the boss 1500, 100 and 50.
    /// </summary>
    static GameObject Zombie(string name, float hp, int exp, int money, GameObject blood)
    {
        var g = Prefab(name);
        g.tag = "zombie"; g.layer = ZombieLayer;
        Circle(g, 0.4f);
        g.AddComponent<Rigidbody2D>().drag = 5;
        g.AddComponent<AudioSource>();
        var body = Go("Body", g.transform);
        body.AddComponent<Animator>();
        var z = g.AddComponent<zombie>();
        z.body = Sprite(body);
        z.HP = hp; z.HPLevel = 20; z.Exp = exp; z.Money = money;
        z.speed_move = 1.5f; z.Damage = 10; z.timer_attack = 1;
        // ~(4 | 512) = ~516 leaves every layer set except pick-ups and zombies.
        z.layerMask = ~((1 << Pickups) | (1 << ZombieLayer));
        z.soundRun = new AudioClip("zombie_run"); z.soundDeath = new AudioClip("zombie_death");
        z.sprite_dead = new Sprite("zombie_dead");
        // Every zombie gets the single blood prefab made at the start of Shared.
        z.pref_blood = new[] { blood };
        return Host.MakePrefab(g);
    }

    /// <summary>
    /// Builds an explosive around a grenade component. The thrown grenade, the mine and the
    /// barrel's blast all use this builder and differ only by type.
    /// </summary>
    static GameObject Explosive(string name, grenade.weapon_type type, GameObject crater, GameObject fx, GameObject[] decals, Transform parent = null)
    {
        var g = parent == null ? Go(name) : Go(name, parent);
        Sprite(g);
        Circle(g, 0.2f);
        g.AddComponent<AudioSource>();
        // Only the Взрыв type gets no Rigidbody2D, so the barrel's blast has no body of its own,
        // while the grenade and the mine get one with drag 2.
        if (type != grenade.weapon_type.Взрыв) g.AddComponent<Rigidbody2D>().drag = 2;
        var gr = g.AddComponent<grenade>();
        gr.Type = type; gr.crater_exp = crater; gr.explosion = fx; gr.decalInst = decals;
        gr.start_ray_point = Go("Ray_point", g.transform);
        // Its x axis points along the view, so the rays' turns about it sweep the map's plane.
        gr.start_ray_point.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // ~(4 | 256) keeps every layer except pick-ups and layer 8, which the player and the
        // hostages share.
        gr.layerMask = ~((1 << Pickups) | (1 << PlayerLayer));
        return g;
    }

    /// <summary>
    /// Builds one weapon's data. Every per-variant array has length n, and each index holds the
    /// same spread, reload, rate and ray count, with names left null. Only sprite_weapon differs by
    /// index (type_0 and on). The sparks and player sprites have one element each, and all variants
    /// share the one shot point.
    /// </summary>
    static system_weapon Weapon(string type, int n, GameObject shotPoint, float spread, float reload, float rate, int rays)
    {
        var w = new system_weapon
        {
            sprite_weapon = Sprites(type, n), name_weapon = new string[n], points_shot = new[] { shotPoint },
            TEMP_in = new float[n], time_reload = new float[n], fire_rate = new float[n], ray_weapon = new int[n],
            sound_gun_fire = new AudioClip[n], sound_gun_reload = new AudioClip[n],
            sprite_sparks = Sprites(type + "_sparks", 1), sprite_gun = Sprites(type + "_player", 1),
        };
        for (int i = 0; i < n; i++)
        {
            w.TEMP_in[i] = spread; w.time_reload[i] = reload; w.fire_rate[i] = rate; w.ray_weapon[i] = rays;
            w.sound_gun_fire[i] = new AudioClip(type + "_fire"); w.sound_gun_reload[i] = new AudioClip(type + "_reload");
        }
        return w;
    }

    /// <summary>
    /// Builds a breakable on layer 10 with durability 300. The objects passed as params become its
    /// inactive children.
    /// </summary>
    static GameObject Breakable(string name, States_Broken_obj state, string tag, Material_states material, Transform parent, float x, float y, params GameObject[] objects)
    {
        var g = Go(name, parent, x, y);
        g.tag = tag; g.layer = BreakLayer;
        Sprite(g);
        // Barrels get a circle of radius 0.5; every other state gets a 1 by 1 box.
        if (state == States_Broken_obj.Barrel) Circle(g, 0.5f); else Box(g, 1, 1);
        var b = g.AddComponent<Broken_Object>();
        b.State = state; b.cur_Material = material; b.durability = 300;
        // Disable_objects starts empty, and Shared replaces it only for the shelf.
        b.Objects = objects; b.Disable_objects = new GameObject[0];
        // Each object is reparented, moved to the breakable's origin and switched off, so the
        // barrel's blast waits hidden at (8, -2).
        foreach (var o in objects) { o.transform.SetParent(g.transform); o.transform.localPosition = Vector3.zero; o.SetActive(false); }
        return g;
    }

    /// <summary>What every map holds: the camera and its managers, the player, the HUD, the pause shop, the finish panel and the parts of all nine modes.</summary>
    static ZombieSpawn Shared(int mapId)
    {
        // Assets.
        var blood = Fx("Blood", 3);
        // One decal array, in wall, metal, wood, blood order, goes to the player and to every
        // explosive, so all of them index the same prefabs.
        var decals = new[] { Fx("Decal_wall", 5, true), Fx("Decal_metal", 5, true), Fx("Decal_wood", 5, true), Fx("Decal_blood", 5, true) };
        var crater = Fx("Crater", 10, true);
        var explosionFx = Fx("Explosion_fx", 1);
        var fire = Fx("Fire", 6);
        var line = Prefab("Shot_line");
        line.AddComponent<LineRenderer>();
        var zombiePrefab = Zombie("Zombie", 100, 10, 5, blood);
        var bossPrefab = Zombie("Boss", 1500, 100, 50, blood);

        // Main Camera.
        var cam = Go("Main Camera", null, 0, 0);
        // z = -10 puts the camera in front of the z = 0 plane that every other object uses.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        var ui = cam.AddComponent<UI_element>();
        // Shared returns this component, and Make gets the camera back through zs.gameObject.
        var zs = cam.AddComponent<ZombieSpawn>();
        var collect = cam.AddComponent<Collect_manager>();
        var sled = cam.AddComponent<camera_sled>();
        cam.AddComponent<Light2D.LightingSystem>();
        var lights = cam.AddComponent<Light2dManager>();

        var world = Go("World").transform;
        // Four walls enclose the map: 30 by 1 at y = ±9 and 1 by 18 at x = ±12, tagged wall, wall,
        // metal and wood.
        var walls = new[] {
            Wall("Wall", "wall", world, 0, 9, 30, 1), Wall("Wall_south", "wall", world, 0, -9, 30, 1),
            Wall("Metal_wall", "metal", world, 12, 0, 1, 18), Wall("Wood_wall", "wood", world, -12, 0, 1, 18) };
        var limits = new GameObject[4];
        string[] limitNames = { "Limit_up", "Limit_down", "Limit_right", "Limit_left" };
        float[,] limitPos = { { 0, 5 }, { 0, -5 }, { 6, 0 }, { -6, 0 } };
        // The limits sit at (0, 5), (0, -5), (6, 0) and (-6, 0), in the up, down, right, left
        // order of limitNames.
        for (int i = 0; i < 4; i++) limits[i] = Go(limitNames[i], world, limitPos[i, 0], limitPos[i, 1]);
        sled.point_limit_move_camera = limits;

        // The player.
        var player = Go("Player", null, 0, 0);
        player.tag = "Player"; player.layer = PlayerLayer;
        var rb = player.AddComponent<Rigidbody2D>();
        rb.drag = 10; rb.mass = 0.2f;
        Circle(player, 0.4f);
        player.AddComponent<AudioSource>();
        var pc = player.AddComponent<PlayerControl>();
        pc.mobile_contrlol = true;
        // Uses the same mask as the explosives, so shots skip pick-ups and layer 8, which means
        // both the player and hostages.
        pc.shoot_layerMask = ~((1 << Pickups) | (1 << PlayerLayer));
        // These two weapon audio sources sit on child objects, separate from the player's own
        // AudioSource.
        pc.Audio_sourse_weapon = new[] { Go("Gun_audio_0", player.transform).AddComponent<AudioSource>(), Go("Gun_audio_1", player.transform).AddComponent<AudioSource>() };
        pc.body_texture = Sprite(Go("Body", player.transform));
        pc.weapon_sparks = Sprite(Go("Sparks", player.transform, 0, 0.7f));
        pc.death_texture = new Sprite("player_dead");
        pc.point_spawn_ray_gun = Go("Shot_point", player.transform, 0, 0.6f);
        pc.flesh_fire = Off(Go("Flash", player.transform, 0, 0.7f));
        pc.flashLight = Go("Flashlight", player.transform, 0, 1);
        pc.lineRenderer = line;
        pc.decalInst = decals;
        var muzzle = Go("Muzzle", player.transform, 0, 0.7f);
        // Every weapon fires from the one Muzzle child, and the shotgun is the only one with 5
        // rays.
        pc.weapon = new[] {
            Weapon("pistol", WeaponCounts[0], muzzle, 0.02f, 1f, 0.3f, 1), Weapon("rifle", WeaponCounts[1], muzzle, 0.05f, 2f, 0.1f, 1),
            Weapon("shotgun", WeaponCounts[2], muzzle, 0.2f, 2.5f, 0.8f, 5), Weapon("minigun", WeaponCounts[3], muzzle, 0.08f, 3f, 0.05f, 1) };
        var molotov = Prefab("Molotov");
        Sprite(molotov); Circle(molotov, 0.2f, true); molotov.AddComponent<AudioSource>();
        molotov.AddComponent<Rigidbody2D>().drag = 2;
        var mol = molotov.AddComponent<molotov>();
        mol.fire = fire; mol.demage_sec = 10;
        var bomb = Prefab("Super_bomb");
        Sprite(bomb); Circle(bomb, 0.3f); bomb.AddComponent<AudioSource>();
        bomb.AddComponent<Rigidbody2D>().drag = 2;
        var sb = bomb.AddComponent<super_bomb>();
        // (1 << 9) | (1 << 10) = 1536, so this mask holds only zombies and breakables.
        sb.radius = 10; sb.damage = 1000; sb.layerMask = (1 << ZombieLayer) | (1 << BreakLayer);
        // Throwables in slot order: grenade, molotov, mine, super bomb. The HUD's grenade buttons
        // send 3 + slot, so slot 0 calls button_interface(3) and slot 3 calls button_interface(6).
        pc.grenade = new[] {
            Host.MakePrefab(Explosive("Grenade", grenade.weapon_type.Граната, crater, explosionFx, decals)), molotov,
            Host.MakePrefab(Explosive("Mine", grenade.weapon_type.Мина, crater, explosionFx, decals)), bomb };

        // The HUD.
        var canvas = Ui("Canvas", null).transform;
        var hud = Ui("GamePlayPanel", canvas);
        ui.GamePlayPanel = hud;
        // Builds one on-screen stick: a 200 by 200 image at y = -300 with a Knob child. The flag
        // sets Joystick_move and its inverse Joystick_fire, so each stick has exactly one role.
        VirtualJoystick Stick(string name, float x, bool move)
        {
            var img = Img(name, hud.transform, x, -300);
            img.rectTransform.sizeDelta = new Vector2(200, 200);
            Img("Knob", img.transform);
            var j = img.gameObject.AddComponent<VirtualJoystick>();
            j.Joystick_move = move; j.Joystick_fire = !move;
            return j;
        }
        ui.move = Stick("Move", -400, true);
        ui.fire = Stick("Fire", 400, false);
        ui.Text_player_HP = Label("Text_player_HP", hud.transform, "", -400, 300);
        ui.image_hp = Img("image_hp", hud.transform, -400, 280);
        ui.Text_ammo = Label("Text_ammo", hud.transform, "", 400, 300);
        ui.image_icon_weapon = Img("image_icon_weapon", hud.transform, 400, 260);
        ui.image_weapon_icon = new Image[4];
        // Weapon icons sit at x = 200, 250, 300 and 350, the same x as the grenade buttons.
        for (int i = 0; i < 4; i++) ui.image_weapon_icon[i] = Img("image_weapon_icon_" + i, hud.transform, 200 + 50 * i, 260);
        ui.text_grenade = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // i is copied because a C# for loop shares one variable, so lambdas capturing i would
            // all see 4 after the loop.
            int id = i;
            var b = Btn("Button_grenade_" + i, hud.transform, () => ui.button_interface(3 + id), 200 + 50 * i, -200);
            ui.text_grenade[i] = Label("text_grenade", b.transform);
        }
        // Codes this scene sends to button_interface: 0 switch weapon, 1 pause and resume, 2 menu,
        // 3 to 6 grenade slots, 7 restart.
        ui.selectGun = Btn("Button_change_weapon", hud.transform, () => ui.button_interface(0), 400, 200);
        ui.image_blood = Img("image_blood", canvas);
        ui.image_splash = Off(Img("image_splash", canvas));
        ui.image_face = Img("image_face", hud.transform, -450, 300);
        ui.sprite_face_player = Sprites("face", 2);
        ui.WaveText = Label("WaveText", canvas, "", 0, 200);
        Btn("Button_test", hud.transform, () => ui.test_player(0), 0, 300);
        // ModesUI[0] is the mode 3 panel and ModesUI[1] the mode 4 panel. Both start inactive, and
        // the lines below fill in their labels.
        ui.ModesUI = new[] { Off(Ui("Mode3Panel", hud.transform, -300, 150)), Off(Ui("Mode4Panel", hud.transform, -300, 100)) };
        ui.Mode3Task1 = Label("Mode3Task1", ui.ModesUI[0].transform);
        ui.Mode3Result = Label("Mode3Result", ui.ModesUI[0].transform, "", 0, -20);
        ui.Mode4HP = Label("Mode4HP", ui.ModesUI[1].transform);
        ui.Mode4HPImage = Img("Mode4HPImage", ui.ModesUI[1].transform, 0, -20);
        ui.Kanistra = Off(Img("Kanistra", hud.transform, -300, 50)).gameObject;

        // The pause shop.
        var pause = Off(Ui("panel_pause", canvas));
        // Pause and Resume both send code 1, then show or hide the panel themselves.
        Btn("Button_pause", hud.transform, () => { ui.button_interface(1); pause.SetActive(true); }, 0, 350);
        ui.text_player_money = Label("text_player_money", pause.transform, "", -200, 300);
        ui.text_player_money_prem = Label("text_player_money_prem", pause.transform, "", 200, 300);
        ui.text_current_ammo = new Text[4];
        ui.text_current_stock = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            int id = i;
            // Ammo slots send ids 0 to 3 and stock slots 4 to 7 to button_id_slot, laid out at x =
            // -300, -150, 0 and 150.
            ui.text_current_ammo[i] = Label("text_current_ammo", Btn("Slot_ammo_" + i, pause.transform, () => ui.button_id_slot(id), -300 + 150 * i, 150).transform);
            ui.text_current_stock[i] = Label("text_current_stock", Btn("Slot_stock_" + i, pause.transform, () => ui.button_id_slot(4 + id), -300 + 150 * i, 0).transform);
        }
        ui.text_button_buy = Label("text_button_buy", Btn("Button_buy", pause.transform, ui.button_buy_ok, 0, -100).transform);
        ui.slider_convertor_money = Ui("Slider_convertor", pause.transform, 0, -200).AddComponent<Slider>();
        ui.text_convertor_money_prem = Label("text_convertor_money_prem", pause.transform, "", -200, -200);
        ui.text_convertor_money = Label("text_convertor_money", pause.transform, "", 200, -200);
        Btn("Button_convert", pause.transform, ui.button_convertor_ok, 0, -250);
        Btn("Button_resume", pause.transform, () => { ui.button_interface(1); pause.SetActive(false); }, -200, -300);
        Btn("Button_menu", pause.transform, () => ui.button_interface(2), 0, -300);
        Btn("Button_restart", pause.transform, () => ui.button_interface(7), 200, -300);

        // The finish panel.
        var finishImg = Off(Img("FinishPanel", canvas));
        ui.FinishPanel = finishImg.gameObject;
        var fin = ui.FinishPanel.AddComponent<Finish_information>();
        fin.text_Completed = Label("text_Completed", finishImg.transform, "Completed", 0, 300);
        var stars = Ui("Stars", finishImg.transform, 0, 250);
        fin.Stars = new GameObject[3];
        // Three inactive stars at x = -50, 0 and 50 under the Stars row.
        for (int i = 0; i < 3; i++) fin.Stars[i] = Off(Img("Star_" + i, stars.transform, -50 + 50 * i)).gameObject;
        var collections = Ui("Collections", finishImg.transform);
        fin.glg = collections.AddComponent<GridLayoutGroup>();
        // Panels has four entries: the three collection rows built here and the summary, set as
        // index 3.
        fin.Panels = new GameObject[4];
        fin.text_collections_count = new Text[3]; fin.text_collections_award = new Text[3]; fin.text_collections_full = new Text[3];
        string[] kinds = { "Documents", "Destroyed", "Boxes" };
        for (int i = 0; i < 3; i++)
        {
            // Rows for Documents, Destroyed and Boxes at y = 150, 90 and 30, and every text array
            // is indexed in that order.
            var p = Ui("Panel_" + kinds[i], collections.transform, 0, 150 - 60 * i);
            p.AddComponent<Animator>();
            fin.Panels[i] = p;
            fin.text_collections_count[i] = Label("count", p.transform);
            fin.text_collections_award[i] = Label("award", p.transform, "", 100);
            fin.text_collections_full[i] = Label("full", p.transform, "", 200);
        }
        var summary = Ui("Panel_summary", finishImg.transform, 0, -50);
        fin.Panels[3] = summary;
        fin.text_kills = Label("text_kills", summary.transform);
        fin.text_exp = Label("text_exp", summary.transform, "", 0, -20);
        fin.text_money = Label("text_money", summary.transform, "", 0, -40);
        fin.text_total_money = Label("text_total_money", finishImg.transform, "", 0, -150);
        // The finish buttons reuse the pause codes, 2 for the menu and 7 for restart.
        fin.button_ok = Btn("Button_ok", finishImg.transform, () => fin.Button_interface(2), -100, -250);
        fin.button_restart = Btn("Button_restart_finish", finishImg.transform, () => fin.Button_interface(7), 100, -250);

        // The spawner and the modes' parts.
        zs.LoadModesFromMenu = true;
        zs.mainPlayer = pc;
        zs.mapSounds = new ZombieSpawn.MapSounds { StartRound = new AudioClip("start"), NewWave = new AudioClip("wave"), LoseRound = new AudioClip("lose"), FinishRound = new AudioClip("finish") };
        zs.TimeToStart = 2; zs.TimerSpawn = 1; zs.MaxZombiesOnTheMap = 4;
        zs.UseRandomZombieTypes = true;
        zs.BaseZombieTypes = new[] { zombiePrefab };
        // zombieWavesRandom holds 2 and 3, matching the zombieCount values of the two standard
        // waves. Only the second standard wave lists the boss.
        zs.zombieWavesRandom = new[] { 2, 3 };
        zs.zombieWavesStandart = new[] {
            new ZombieSpawn.ZombieWaves { zombieCount = 2, ZombieTypes = new[] { zombiePrefab } },
            new ZombieSpawn.ZombieWaves { zombieCount = 3, ZombieTypes = new[] { zombiePrefab, bossPrefab } } };
        zs.zombies = new List<GameObject>();
        zs.ParentSpawn = Go("Spawns", world);
        // Spawn_0 to Spawn_2 sit at (-8, 6), (8, 6) and (0, -7), and Make later moves exactly
        // these three children by index.
        float[,] spawns = { { -8, 6 }, { 8, 6 }, { 0, -7 } };
        for (int i = 0; i < 3; i++) Go("Spawn_" + i, zs.ParentSpawn.transform, spawns[i, 0], spawns[i, 1]);
        // The boss prefab is both mode 6's prefab and a member of the second standard wave.
        zs.Mode6Prefab = bossPrefab;
        zs.Mode2ParentMedicine = PickUps("Medicines", "Medkit_", world, new float[,] { { 2, 0 }, { -3, 2 }, { 0, -3 } });
        zs.Mode2Count = 2;
        zs.Mode3ParentKanistru = PickUps("Kanistry", "Jerrycan_", world, new float[,] { { 3, 0 }, { -3, 3 }, { 3, -3 } });
        // The car is a trigger box tagged Mode_objects on the pick-up layer, like the pick-ups,
        // but it stays active.
        var car = Go("Dynamic_car", world, -5, 0);
        car.tag = "Mode_objects"; car.layer = Pickups;
        Sprite(car); Box(car, 1, 1).isTrigger = true;
        // One hostage prefab, with the player's tag and layer, serves modes 4 and 5. Mode 5 also
        // gets points A and B at (-6, -4) and (6, -4).
        var hostage = Prefab("Hostage");
        hostage.tag = "Player"; hostage.layer = PlayerLayer;
        Circle(hostage, 0.4f);
        var hc = hostage.AddComponent<HostageController>();
        hc.body = Sprite(Go("Body", hostage.transform));
        hc.HealthSize = Go("HealthSize", hostage.transform, 0, 0.6f).transform;
        hc.health = Sprite(Go("Health", hc.HealthSize));
        hc.skins = Sprites("hostage", 2);
        hc.speed = 1.5f;
        zs.Mode4HostagePrefab = hostage;
        zs.Mode5HostagePrefab = hostage;
        zs.Mode5A = Go("Point_A", world, -6, -4).transform;
        zs.Mode5B = Go("Point_B", world, 6, -4).transform;

        // Breakables, documents and safes, and the collections that count them.
        zs.ParentDoorsColliders = Go("Doors", world);
        // The door is built under Doors with nothing to reveal, then listed among the breakables.
        var door = Breakable("Door", States_Broken_obj.Door, "broken_object", Material_states.wood, zs.ParentDoorsColliders.transform, 0, 6);
        var barrelBlast = Explosive("Barrel_explosion", grenade.weapon_type.Взрыв, crater, explosionFx, decals);
        var breakables = new[] {
            Breakable("Window", States_Broken_obj.Window, "window", Material_states.concrete, world, -2, 6, Go("Window_broken")),
            Breakable("Shelf", States_Broken_obj.Shelf, "broken_object", Material_states.wood, world, 2, 6, Go("Shelf_broken")),
            Breakable("Barrel", States_Broken_obj.Barrel, "broken_object", Material_states.metal, world, 8, -2, barrelBlast), door };
        // breakables[1] is the shelf, and its Shelf_items child becomes its Disable_objects.
        breakables[1].AddComponent<Broken_shelf>();
        breakables[1].GetComponent<Broken_Object>().Disable_objects = new[] { Go("Shelf_items", breakables[1].transform) };
        var safes = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Safes sit at x = -8, -4, 0, 4 and 8 on y = -6. Each hides a Safe_money child, and
            // only the safes get the Safe type.
            safes[i] = Breakable("Safe_" + i, States_Broken_obj.Safe, "broken_object", Material_states.metal, world, -8 + 4 * i, -6, Go("Safe_money"));
            safes[i].GetComponent<Broken_Object>().type = Collection_item_types.Safe;
        }
        var docs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Documents share the safes' x values on y = 3 and sit on the pick-up layer. Their 0.5
            // box, unlike the pick-ups' circles, is not a trigger.
            docs[i] = Go("Document_" + i, world, -8 + 4 * i, 3);
            docs[i].layer = Pickups;
            Sprite(docs[i]); Box(docs[i], 0.5f, 0.5f);
        }
        collect.mapGold = 100;
        var counters = Ui("Collections_HUD", hud.transform, 300, 150);
        // Builds one collection entry. Its HUD row sits at y = -30 times the type's value and its
        // pause count at y = 100 - 30 times it, so a type with value 2 lands at -60 and 40.
        colletion_items Collection(Collection_item_types type, GameObject[] content, float one, float full)
        {
            var box = Ui(type + "_counter", counters.transform, 0, -30 * (int)type);
            box.AddComponent<Animator>();
            return new colletion_items { type = type, content = content, cost_per_one = one, cost_full = full,
                text_count = Label("text_count", box.transform), text_count_pause = Label("text_count_" + type, pause.transform, "", 300, 100 - 30 * (int)type) };
        }
        // Documents pay 10 each and 50 for the full set, broken objects 5 and 30, safes 20 and
        // 100.
        collect.collection = new[] { Collection(Collection_item_types.Document, docs, 10, 50), Collection(Collection_item_types.BrokenObject, breakables, 5, 30), Collection(Collection_item_types.Safe, safes, 20, 100) };

        // Lighting.
        Color Shade(float v) { return new Color(v, v, v); }
        // Difficulty by mapId: Normal for 0 and 3, Easy for 1, Hard for 2 and 4.
        lights.state = Difficulty[mapId];
        // Each colour array holds four greys from light to dark, and Shade(v) is an opaque grey of
        // value v.
        lights.m_color_walls = new[] { Shade(1), Shade(0.7f), Shade(0.4f), Shade(0.2f) };
        lights.m_color_ambient_outer_light = new[] { Shade(0.9f), Shade(0.6f), Shade(0.3f), Shade(0.1f) };
        lights.m_color_ambient_iner_light = new[] { Shade(0.8f), Shade(0.5f), Shade(0.25f), Shade(0.05f) };
        // ConvertAll takes the LightObstacleSprite that Wall added to each of the four walls.
        lights.Walls = System.Array.ConvertAll(walls, w => w.GetComponent<Light2D.LightObstacleSprite>());
        lights.Ambient_outer_light = new[] { Go("Ambient_outer", world).AddComponent<Light2D.LightSprite>() };
        lights.Ambient_iner_light = new[] { Go("Ambient_iner", world).AddComponent<Light2D.LightSprite>() };
        lights.Fonar_Light = new[] { Go("Fonar", player.transform, 0, 1).AddComponent<Light2D.LightSprite>() };
        lights.lamp_light_father = Go("Lamps", world);
        Go("Lamp_0", lights.lamp_light_father.transform, -4, 4).AddComponent<Light2D.LightSprite>();
        var personal = Go("Personal_light", world, 4, 4);
        personal.AddComponent<Light2D.LightSprite>();
        // Personal_light's colours are white, a 0.6 grey and red.
        personal.AddComponent<Light2dPersonalChanges>().difficult_Colors = new[] { Color.white, Shade(0.6f), Color.red };

        // Small parts.
        Go("ToMenu").AddComponent<ToMenu>();
        var clickable = Go("Clickable", world, 10, 7);
        clickable.layer = Pickups;
        Box(clickable, 1, 1);
        clickable.AddComponent<OnMouseDown_Detect>();
        return zs;
    }

    /// <summary>
    /// Builds map mapId's scene: the shared parts first, then the train setup for mapIds 3 and 4.
    /// </summary>
    public static void Make(int mapId)
    {
        var zs = Shared(mapId);
        var cam = zs.gameObject;
        // Shared builds maps 0 to 2 completely.
        if (mapId < 3) return;
        // Shared returns only the spawner, so the world root is found by its name.
        var world = GameObject.Find("World").transform;
        // The band where TrainMode keeps zombies: y in -27..-18 at the station, -2..2 in the train.
        float band = mapId == 3 ? -22 : 0;
        // Moves the three spawn points to x = -8, 0 and 8 on the band, which at the station gives
        // (-8, -22), (0, -22) and (8, -22).
        for (int i = 0; i < 3; i++) zs.ParentSpawn.transform.GetChild(i).localPosition = new Vector3(-8 + 8 * i, band, 0);
        var train = Go("Train_manager", world, 0, band);
        var tm = train.AddComponent<Train_manager>();
        // TrainMode goes on the camera beside ZombieSpawn and gets references to it and to the
        // train manager.
        var mode = cam.AddComponent<TrainMode>();
        mode.zs = zs; mode.train = tm;
        // The platform sits 10 below the band: y = -32 at the station and -10 in the train.
        mode.platform = Go("Platform", world, 0, band - 10);
        tm.doors = new[] { Go("Door_left", train.transform, -3, 1).AddComponent<Animator>(), Go("Door_right", train.transform, 3, 1).AddComponent<Animator>() };
        if (mapId == 3)
        {
            // The station adds only the train's Animator and stops here.
            tm.mode = Train_manager.Train_State.inStation;
            tm.anim_train = train.AddComponent<Animator>();
            return;
        }
        tm.mode = Train_manager.Train_State.inTrain;
        tm.speed_Max = 0.2f; tm.active_speed = 0.05f;
        tm.limit_points = new[] { Go("Limit_left", train.transform, -30, 0).transform, Go("Limit_right", train.transform, 30, 0).transform };
        tm.moving_gameobjects = new Transform[4];
        // Scenery_0 to Scenery_2 at x = -20, 0 and 20, y = 10, fill the first three of the four
        // slots.
        for (int i = 0; i < 3; i++) tm.moving_gameobjects[i] = Go("Scenery_" + i, train.transform, -20 + 20 * i, 10).transform;
        // Station_scenery fills slot 3 and is also active_gameObject, so both fields point to one
        // transform.
        tm.active_gameObject = tm.moving_gameobjects[3] = Go("Station_scenery", train.transform, 0, 10).transform;
        tm.Train_Lights = new Lightning[2];
        for (int i = 0; i < 2; i++)
        {
            // Two lamps at x = -4 and 4, each using its MeshRenderer as the light, with on-times
            // from 1 to 3 and off-times from 0.2 to 0.5.
            var lamp = Go("Train_lamp_" + i, train.transform, -4 + 8 * i, 0);
            var l = lamp.AddComponent<Lightning>();
            l.mode = Lightning.modes.isLamp;
            l.lightning_light = new[] { lamp.AddComponent<MeshRenderer>() };
            l.minTime_enabled = 1; l.maxTime_enabled = 3; l.minTime_disabled = 0.2f; l.maxTime_disabled = 0.5f;
            tm.Train_Lights[i] = l;
        }
        var sky = Go("Lightning", world, 0, 20);
        var flash = sky.AddComponent<Lightning>();
        flash.mode = Lightning.modes.isLightning;
        flash.time_blink_light = new[] { 2f, 5f };
        flash.lightning_light = new[] { sky.AddComponent<MeshRenderer>() };
        var shake = cam.AddComponent<CameraShake>();
        shake.time_pause = 2; shake.time_shake = 1; shake.range_min = -0.2f; shake.range_max = 0.2f;
    }

    public static void MakeSpawner()
    {
        var zs = Shared(0);
        // Both wave lists are emptied, so here zombies come from spawn_zombie instead.
        zs.zombieWavesRandom = new int[0];
        zs.zombieWavesStandart = new ZombieSpawn.ZombieWaves[0];
        var points = Go("Spawner_points", GameObject.Find("World").transform);
        // Spawner points sit at (-6, 7), (0, 7) and (6, 7).
        for (int i = 0; i < 3; i++) Go("Point_" + i, points.transform, -6 + 6 * i, 7);
        var s = Go("Spawner").AddComponent<spawn_zombie>();
        s.Point_Spawn = points;
        s.total_zombie = 6;
        s.number_waves = 1;
        // This assigns the same array object as BaseZombieTypes, which holds only the plain zombie
        // prefab.
        s.type_zombie_prefab = zs.BaseZombieTypes;
    }
}
