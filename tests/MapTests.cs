/*
 * Xunit scenarios that store PlayerPrefs values (weapon slots, ammo reserves, grenade stock,
 * upgrades), launch a mode and then assert on HUD text and sprites, object counts, component
 * fields and static player and spawn state. The saved values are written before launch, so every
 * assertion depends on that starting setup. Checks placed between two waits pin a timing into a
 * window, such as damage landing between 0.1 s and 0.2 s of holding fire.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : Play
{
    /// <summary>
    /// How many objects Host.FindAll returns for a name; the tests use it to check that decals,
    /// craters, shot lines and thrown items were created, or that none were.
    /// </summary>
    static int Count(string name) { return Host.FindAll(name).Count; }

    [Fact]
    public void The_hud_shows_hp_ammo_weapons_grenades_and_face()
    {
        PlayerPrefs.SetInt("slot_3", 99);
        PlayerPrefs.SetInt("grenade_1", 2);
        Launch(0, "StandartMode");
        Do("wait 0.2");
        Assert.Equal("HP: 100", Text("Text_player_HP"));
        Assert.Equal("999 | 17", Text("Text_ammo"));
        Assert.Equal("pistol_0", Get<Image>("image_weapon_icon_0").sprite.name);
        Assert.Equal(0, Get<Image>("image_weapon_icon_3").color.a);
        // grenade_1 was stored as 2 above, and that stock is what this button text must read.
        Assert.Equal("2", Text("Button_grenade_1/text_grenade"));
        Assert.Equal("face_0", Get<Image>("image_face").sprite.name);
    }

    [Fact]
    public void The_move_stick_pushes_and_turns_the_player_and_the_camera_follows()
    {
        Launch(0, "StandartMode");
        Do("touch Move 60 0", "wait 1");
        var p = Obj("Player").transform;
        Assert.True(p.position.x > 1, "moved right: " + p.position);
        // A check on the local up axis: an x above 0.99 means it points right to within about 8
        // degrees, since acos 0.99 is about 8.1 degrees.
        Assert.True(p.TransformDirection(Vector3.up).x > 0.99f, "faces right");
        // Compared to 3 decimal places, so the camera must sit on the player's x after the second
        // of pushing.
        Assert.Equal(p.position.x, Obj("Main Camera").transform.position.x, 3);
        Do("release Move");
        // Releasing must snap the stick knob back to its centre.
        Assert.Equal(Vector2.zero, Get<RectTransform>("Move/Knob").anchoredPosition);
        Do("axis Vertical -1", "wait 1");
        Assert.True(p.TransformDirection(Vector3.up).y < -0.99f, "faces down");
    }

    [Fact]
    public void Shots_hit_what_is_in_front_count_down_the_clip_and_reload_from_the_reserve()
    {
        PlayerPrefs.SetInt("slot_0", 10);
        PlayerPrefs.SetInt("ammo_weapon_1_0", 35);
        // Another slot's clip upgrade leaves this weapon's reload time alone.
        PlayerPrefs.SetInt("slot_2", 20);
        PlayerPrefs.SetInt("upgrades_weapon_2_0_3", 25);
        Launch(0, "StandartMode");
        var door = Get<Broken_Object>("Door");
        Do("touch Fire 0 60", "wait 0.05", "release Fire", "wait 0.3");
        Assert.False(Get<VirtualJoystick>("Fire").fire_ok);
        Do("touch Fire 0 60", "wait 0.1");
        // Durability is still 300 here and exactly 150 lower 0.1 s later, which pins the first
        // damage into that window.
        Assert.Equal(300, door.durability);
        Do("wait 0.1");
        Assert.Equal(150f, 300 - door.durability);
        Assert.True(Count("Decal_wood(Clone)") > 0);
        Assert.True(Count("Shot_line(Clone)") > 0);
        Do("release Fire", "wait 1");
        var zombie = Zombie(0, 3).GetComponent<zombie>();
        Do("touch Fire 0 60", "wait 0.3", "release Fire");
        Assert.True(zombie.HP < 100);
        Assert.True(Count("Blood(Clone)") > 0);
        Assert.True(Count("Decal_blood(Clone)") > 0);
        Do("touch Fire 0 60", "wait 4", "release Fire");
        // Four seconds of fire empty the clip; 2.1 s later the clip holds 5 and the stored
        // reserve, 35 at the start, reads 0.
        Assert.Equal(0, Player.ammo_clip[0]);
        Do("wait 2.1");
        Assert.Equal(5, Player.ammo_clip[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("ammo_weapon_1_0"));
    }

    [Fact]
    public void A_reserve_shorter_than_a_clip_goes_into_the_first_clip_once()
    {
        PlayerPrefs.SetInt("slot_0", 10);
        PlayerPrefs.SetInt("ammo_weapon_1_0", 10);
        Launch(0, "StandartMode");
        Do("wait 0.1");
        // With a reserve of 10, the text reads "0 | 10" before firing and "0 | 0" after firing and
        // waiting, as the test name requires of a single clip fill.
        Assert.Equal("0 | 10", Text("Text_ammo"));
        Do("touch Fire 0 60", "wait 4", "release Fire", "wait 3");
        Assert.Equal("0 | 0", Text("Text_ammo"));
    }

    [Fact]
    public void Change_weapon_arms_the_next_filled_slot()
    {
        PlayerPrefs.SetInt("slot_1", 10);
        PlayerPrefs.SetInt("slot_2", 99);
        PlayerPrefs.SetInt("slot_3", 99);
        Launch(0, "StandartMode");
        Do("click Button_change_weapon");
        Assert.Equal(1, Player.id_weapon_slot);
        Assert.Equal("rifle_0", Get<Image>("image_icon_weapon").sprite.name);
        Assert.Equal("rifle_player_0", Get<SpriteRenderer>("Player/Body").sprite.name);
        Do("click Button_change_weapon");
        // Though slot_2 and slot_3 hold 99, the second click is expected to go back to slot 0.
        Assert.Equal(0, Player.id_weapon_slot);
    }

    [Fact]
    public void A_grenade_is_thrown_from_stock_and_its_blast_hurts_the_zombies_near_it()
    {
        PlayerPrefs.SetInt("grenade_0", 1);
        Launch(0, "StandartMode");
        Do("click Button_grenade_0", "wait 0.1");
        // One grenade was stocked, so the click leaves one clone and a stored count of 0.
        Assert.Equal(1, Count("Grenade(Clone)"));
        Assert.Equal(0, PlayerPrefs.GetInt("grenade_0"));
        var grenade = Obj("Grenade(Clone)").transform;
        Do("wait 2");
        // Placed 1 unit right of where the grenade rests and held still with speed_move = 0, so it
        // is inside the blast when it goes off.
        var zombie = Zombie(grenade.position.x + 1, grenade.position.y).GetComponent<zombie>();
        zombie.speed_move = 0;
        Do("wait 1");
        Assert.Equal(1, Count("Crater(Clone)"));
        Assert.True(Count("Decal_blood(Clone)") > 0);
        // The blast must wound heavily but not kill: HP ends between 0.1 and 20.
        Assert.InRange(zombie.HP, 0.1f, 20f);
        // The stock has been 0 since the first throw, so a second click must create no grenade.
        Do("wait 2", "click Button_grenade_0", "wait 0.1");
        Assert.Equal(0, Count("Grenade(Clone)"));
    }

    [Fact]
    public void The_mine_the_molotov_and_the_super_bomb()
    {
        PlayerPrefs.SetInt("grenade_1", 1);
        PlayerPrefs.SetInt("grenade_2", 1);
        PlayerPrefs.SetInt("grenade_3", 1);
        Launch(0, "StandartMode");
        Do("click Button_grenade_2", "wait 0.1");
        Assert.Equal(1, Count("Mine(Clone)"));
        Do("wait 1");
        // No crater after a second with nothing near, then one within 0.1 s of a zombie placed 0.5
        // above the mine.
        Assert.Equal(0, Count("Crater(Clone)"));
        var mine = Obj("Mine(Clone)").transform.position;
        Zombie(mine.x, mine.y + 0.5f);
        Do("wait 0.1");
        Assert.Equal(1, Count("Crater(Clone)"));

        // The point 2.5 units above the player, with a still zombie 1 unit to its right, where the
        // molotov is expected to burn.
        var fire = Obj("Player").transform.position + new Vector3(0, 2.5f, 0);
        var burning = Zombie(fire.x + 1, fire.y).GetComponent<zombie>();
        burning.speed_move = 0;
        Do("click Button_grenade_1", "wait 1.5");
        Assert.Equal(1, Count("Fire(Clone)"));
        float hp = burning.HP;
        Do("wait 1");
        // One second in the fire must take exactly 20 HP.
        Assert.Equal(hp - 20, burning.HP);

        var far = Zombie(8, 6).GetComponent<zombie>();
        Do("click Button_grenade_3", "wait 2.9");
        // The splash must appear between 2.9 and 3.1 s after the super bomb click, and the zombie
        // at (8, 6) must die with it.
        Assert.False(Active("image_splash"));
        Do("wait 0.2");
        Assert.True(Active("image_splash"));
        Assert.True(far.HP <= 0);
    }

    [Fact]
    public void Waves_start_after_the_delay_from_the_load_and_the_last_cleared_wins()
    {
        // The 3 s before launch check that the wave delay counts from the map load: no zombies 1.5
        // s after it, wave 1 with one zombie by 2.8 s, and a second zombie one second later.
        Do("wait 3");
        Launch(0, "StandartMode");
        Do("wait 1.5");
        Assert.Equal(0, Spawn.CurrentZombiesCount);
        Do("wait 1.3");
        Assert.Equal("Wave # 1", Text("WaveText"));
        Assert.Equal(1, Spawn.CurrentZombiesCount);
        Do("wait 1");
        Assert.Equal(2, Spawn.CurrentZombiesCount);
        // ToArray copies the list first, so the loop is not broken if a kill removes entries from
        // Spawn.zombies.
        foreach (var z in Spawn.zombies.ToArray()) z.SendMessage("ApplyDamage", 1000);
        Do("wait 2.2");
        Assert.Equal("Wave # 2", Text("WaveText"));
        Do("wait 3");
        foreach (var z in Spawn.zombies.ToArray()) z.SendMessage("ApplyDamage", 1000);
        Do("wait 1");
        Assert.True(Active("FinishPanel"));
        // Clearing the last wave stores 1 under Map00.
        Assert.Equal(1, PlayerPrefs.GetInt("Map00"));
    }

    [Fact]
    public void Zombies_walk_to_their_target_bite_what_is_in_front_and_pay_when_killed()
    {
        Launch(0, "StandartMode");
        var z = Zombie(0, 4).GetComponent<zombie>();
        Do("wait 3");
        // Three seconds bring it from y = 4 to below 1.5, close enough to bite the player.
        Assert.True(z.transform.position.y < 1.5f);
        Assert.True(Player.player_HP < 100);
        int hp = Player.player_HP;
        Do("wait 1");
        // The bite costs exactly 10 HP over the next second.
        Assert.Equal(hp - 10, Player.player_HP);
        z.SendMessage("ApplyDamage", 500);
        Do("wait 0.1");
        // One kill pays 1 kill, 10 experience and 5 money.
        Assert.Equal((1, 10, 5), (Player.Kills, Player.Exp, Player.Money));
        // Relies on Unity-style null: the body still exists 0.1 s after death and compares equal
        // to null once destroyed, within 5 s.
        Assert.True(z.gameObject != null);
        Do("wait 5");
        Assert.True(z.gameObject == null);

        var shelf = Get<Broken_Object>("Shelf");
        shelf.transform.position = new Vector3(1.4f, 2, 0);
        var biter = Zombie(2, 4).transform;
        Do("wait 3");
        // Three seconds of biting must take off more than 0 and at most 30.
        Assert.True(shelf.durability < 300 && shelf.durability >= 270);
        Vector3 facing = biter.TransformDirection(-Vector2.up), toShelf = (shelf.transform.position - biter.position).normalized;
        // -up is the zombie's facing; a dot product above 0.95 means within about 18 degrees of
        // the shelf, since acos 0.95 is about 18.2 degrees.
        Assert.True(facing.x * toShelf.x + facing.y * toShelf.y > 0.95f, "faces the shelf");
    }

    [Fact]
    public void Protection_cuts_damage_and_the_hit_that_reaches_zero_loses()
    {
        Map("map1", ("protection_player", 30));
        Do("wait 0.2");
        Player.ApplyDamage(100);
        // With protection_player 30, a 100 hit leaves 30 of the 100 HP, so 70 got through.
        Assert.Equal(30, Player.player_HP);
        Player.ApplyDamage(100);
        // The next 100 hit takes HP to exactly 0 and brings up the finish panel at once.
        Assert.Equal(0, Player.player_HP);
        Assert.True(Active("FinishPanel"));
        Do("wait 2");
        // Two seconds on, the wave text reads Wasted, the finish panel stays up and Collections
        // stays hidden.
        Assert.Equal("Wasted", Text("WaveText"));
        Assert.True(Active("FinishPanel"));
        Assert.False(Active("Collections"));
    }

    [Fact]
    public void One_weapon_keeps_the_menus_weapon_without_change_and_999_ammo()
    {
        Launch(0, "OneWeapon");
        Do("wait 0.2");
        // OneWeapon stores the menu's weapon under zMode1Class and zMode1Clips, disables weapon
        // change and loads 999 rounds.
        Assert.Equal(0, PlayerPrefs.GetInt("zMode1Class"));
        Assert.Equal(17, PlayerPrefs.GetInt("zMode1Clips"));
        Assert.False(Get<Button>("Button_change_weapon").enabled);
        Assert.Equal(999, Player.load_ammo_gun[0]);
        Assert.StartsWith("999 |", Text("Text_ammo"));
    }
}
