/*
 * Starts each game mode on map1 and checks its rules by moving the player, spawning or damaging
 * objects and letting game time pass. A test enters either through the menu with Launch or
 * straight from prefs with Map. Teleport and KillAll each end with a 0.1 s run, so pickups,
 * triggers and deaths are handled before the next assert. The Map calls set zChangeSpawn, zWaves,
 * zMaxZombies and hp_player per test, so each run's zombie count and player survival are fixed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : Play
{
    static void Teleport(float x, float y)
    {
        // Sets the position directly; the 0.1 s run lets pickups and zones react.
        Obj("Player").transform.position = new Vector3(x, y, 0);
        Host.Run(0.1f);
    }

    static void KillAll()
    {
        // ToArray takes a snapshot, so zombies leaving Spawn.zombies as they die do not change the
        // collection being looped.
        foreach (var z in Spawn.zombies.ToArray()) z.SendMessage("ApplyDamage", 100000);
        Host.Run(0.1f);
    }

    [Fact]
    public void Low_hp_shows_medkits_drains_hp_and_a_medkit_heals_a_share_of_base_hp()
    {
        // The vest is equipped first, so base HP is 600 as in the armour test. LowHP shows two
        // medkits, and after 2 s HP has drained by 2 to 598.
        Do("click Slot_armor_0", "click Vest");
        Launch(0, "LowHP");
        Assert.True(Active("Medkit_0") && Active("Medkit_1"));
        Assert.False(Active("Medkit_2"));
        Do("wait 2");
        Assert.Equal(598, Player.player_HP);
        Player.ApplyDamage(100);
        Teleport(2, 0);
        // 598 - 100 = 498, and the medkit at (2, 0) raises it to 515. That medkit then hides and
        // Medkit_2 shows.
        Assert.Equal(503 + 12, Player.player_HP);
        Assert.False(Active("Medkit_0"));
        Assert.True(Active("Medkit_2"));
    }

    [Fact]
    public void The_drain_keeps_its_own_one_second_beat_and_a_heal_stops_at_base_hp()
    {
        // Map sets hp_player 100. With zMode2Damage 10, two one-second drains by 2.1 s give 80,
        // and one zombie is up.
        Map("map1", ("zMode", 2), ("zMode2Damage", 10), ("zMode2Medicine", 30));
        Do("wait 2.1");
        Assert.Equal(80, Player.player_HP);
        Assert.Equal(1, Spawn.CurrentZombiesCount);
        // From 75, a medkit worth 30 would give 105, but the heal stops at the base 100.
        Player.player_HP = 75;
        Teleport(2, 0);
        Assert.Equal(100, Player.player_HP);
    }

    [Fact]
    public void Jerrycans_go_to_the_car_one_by_one_and_the_last_wins()
    {
        Launch(0, "Kanistru");
        Assert.Equal("Take 3 jerrycans and fil a car", Text("Mode3Task1"));
        Assert.Equal("Car filling - 0%", Text("Mode3Result"));
        Assert.False(Active("Jerrycan_1"));
        // Taking the can at (3, 0) hides it, shows the carried Kanistra and pays 25 exp and 15
        // money on the spot.
        Teleport(3, 0);
        Assert.False(Active("Jerrycan_0"));
        Assert.True(Active("Kanistra"));
        Assert.Equal((25, 15), (Player.Exp, Player.Money));
        // Delivering at (-5, 0) shows the next can, puts the car at 33% (one of three) and saves
        // the 15 credits and 25 exp.
        Teleport(-5, 0);
        Assert.True(Active("Jerrycan_1"));
        Assert.False(Active("Kanistra"));
        Assert.Equal("Take 2 jerrycans and fil a car", Text("Mode3Task1"));
        Assert.Equal("Car filling - 33%", Text("Mode3Result"));
        Assert.Equal((15, 25), (PlayerPrefs.GetInt("player_cr"), PlayerPrefs.GetInt("player_expirians")));
        // A trip to the car without a can pays nothing.
        Teleport(0, 0); Teleport(-5, 0);
        Assert.Equal((15, 25), (PlayerPrefs.GetInt("player_cr"), PlayerPrefs.GetInt("player_expirians")));
        // Cans two and three lie at (-3, 3) and (3, -3); the finish panel appears only on the last
        // delivery.
        Teleport(-3, 3); Teleport(-5, 0); Teleport(3, -3);
        Assert.False(Active("FinishPanel"));
        Teleport(-5, 0);
        Assert.True(Active("FinishPanel"));
        int money = PlayerPrefs.GetInt("player_cr");
        // A zombie and 20 s after the win leave the result Completed, not Wasted, and the money
        // unchanged.
        Zombie(0, -1);
        Do("wait 20");
        Assert.True(Active("text_Completed"));
        Assert.NotEqual("Wasted", Text("WaveText"));
        Assert.Equal(money, PlayerPrefs.GetInt("player_cr"));
    }

    [Fact]
    public void The_wounded_hostage_follows_the_player_and_its_death_loses()
    {
        Launch(0, "Chuvak");
        var hostage = Obj("Hostage(Clone)");
        Assert.Equal(new Vector2(0, 0.7f), (Vector2)hostage.transform.position);
        Do("wait 0.1");
        Assert.Equal("Hostage HP: 50", Text("Mode4HP"));
        Assert.True(Active("Mode4Panel"));
        // After the player moves to (5, 0), the hostage follows it past x 3 within 3 s.
        Teleport(5, 0);
        Do("wait 3");
        Assert.True(hostage.transform.position.x > 3);
        // Eight zombies at (-8, 6) must split their targets, with at least one on the hostage and
        // one on the player.
        var targets = Enumerable.Range(0, 8).Select(i => Zombie(-8, 6).GetComponent<zombie>()).ToList();
        Do("wait 0.1");
        Assert.Contains(targets, z => z.target == hostage.transform);
        Assert.Contains(targets, z => z.target == Obj("Player").transform);
        // 25 of 50 HP puts the text at 25 and both the HUD bar and the in-world HealthSize scale
        // at 0.5. A second 25 kills the hostage, and the wave text turns Wasted.
        hostage.SendMessage("ApplyDamage", 25);
        Do("wait 0.1");
        Assert.Equal("Hostage HP: 25", Text("Mode4HP"));
        Assert.Equal(0.5f, Get<Image>("Mode4HPImage").fillAmount, 3);
        Assert.Equal(0.5f, hostage.GetComponent<HostageController>().HealthSize.localScale.y, 3);
        hostage.SendMessage("ApplyDamage", 25);
        Do("wait 2");
        Assert.Equal("Wasted", Text("WaveText"));
    }

    [Fact]
    public void Hostages_cross_from_a_to_b_until_all_are_protected()
    {
        (string, float)[] noZombies = { ("zChangeSpawn", 1), ("zWaves", 0), ("zMode5HP", 20), ("zMode5All", 4) };
        // zMode5Map 1 shows Mode4Panel and 2 does not; the rest of the test runs the second setup.
        Map("map1", noZombies.Concat(new[] { ("zMode", 5f), ("zMode5Map", 1f) }).ToArray());
        Assert.True(Active("Mode4Panel"));
        Map("map1", noZombies.Concat(new[] { ("zMode", 5f), ("zMode5Map", 2f) }).ToArray());
        Assert.False(Active("Mode4Panel"));
        // The first hostage is there by 1.6 s at (-6, -4) and a second by 3.1 s. The task counts
        // zMode5All, 4.
        Do("wait 1.6");
        Assert.Single(Host.FindAll("Hostage(Clone)"));
        Assert.Equal(new Vector2(-6, -4), (Vector2)Obj("Hostage(Clone)").transform.position);
        Do("wait 1.5");
        Assert.Equal(2, Host.FindAll("Hostage(Clone)").Count);
        Assert.Equal("- Protect 4 hostages", Text("Mode3Task1"));
        // By 11.1 s one hostage has crossed ("3"). By 26.1 s all four have crossed and none is
        // left in the scene.
        Do("wait 8");
        Assert.Equal("- Protect 3 hostages", Text("Mode3Task1"));
        Do("wait 15");
        Assert.Equal("✓ Protected all hostages", Text("Mode3Task1"));
        Assert.Empty(Host.FindAll("Hostage(Clone)"));
    }

    [Fact]
    public void The_boss_must_die_then_the_waves_end_with_a_win()
    {
        Map("map1", ("zMode", 6), ("zChangeSpawn", 1), ("zWaves", 0), ("zMaxZombies", 2), ("hp_player", 100000));
        var boss = Obj("Boss(Clone)");
        // The boss appears at one of three fixed points. By 3.1 s two zombies are up, as
        // zMaxZombies allows.
        Assert.Contains((Vector2)boss.transform.position, new[] { new Vector2(-8, 6), new Vector2(8, 6), new Vector2(0, -7) });
        Do("wait 0.1");
        Assert.Equal("- Kill a Zombie-Boss", Text("Mode3Task1"));
        Do("wait 3");
        Assert.Equal(2, Spawn.CurrentZombiesCount);
        // Killing the boss marks the task done and empties the remaining waves. The finish panel
        // waits until the zombies still up are killed, and the win then writes Map06 as 1.
        boss.SendMessage("ApplyDamage", 100000);
        Do("wait 0.1");
        Assert.Equal("✓ Boss has been killed", Text("Mode3Task1"));
        Assert.Equal(0, Spawn.zombieWavesRandom[0]);
        Assert.False(Active("FinishPanel"));
        KillAll();
        Assert.True(Active("FinishPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Map06"));
    }

    [Fact]
    public void Time_survive_counts_down_then_stops_the_spawns()
    {
        // zMode7Time 5: at 0.1 s 4.9 s remain, shown as 4; at 2.1 s 2.9 remain, shown as 2; by 5.1
        // s the task reads survived.
        Map("map1", ("zMode", 7), ("zMode7Time", 5), ("zChangeSpawn", 1), ("zWaves", 0), ("zMaxZombies", 3), ("hp_player", 100000));
        Do("wait 0.1");
        Assert.Equal("- Hold on for a 4 sec", Text("Mode3Task1"));
        Do("wait 2");
        Assert.Equal("- Hold on for a 2 sec", Text("Mode3Task1"));
        Do("wait 3");
        Assert.Equal("✓ You survived successful", Text("Mode3Task1"));
        // The waves are emptied and the alive count holds for 2 s, so nothing more spawns; killing
        // the rest brings the finish panel.
        Assert.Equal(0, Spawn.zombieWavesRandom[0]);
        int alive = Spawn.CurrentZombiesCount;
        Do("wait 2");
        Assert.Equal(alive, Spawn.CurrentZombiesCount);
        KillAll();
        Assert.True(Active("FinishPanel"));
    }

    [Fact]
    public void Endless_brings_a_new_wave_each_time_one_is_spent()
    {
        // zMode8Count 2: by 3.1 s two zombies are up and the waves read {0, 2}.
        Map("map1", ("zMode", 8), ("zMode8Count", 2), ("zChangeSpawn", 1), ("zWaves", 0), ("zMaxZombies", 5), ("hp_player", 100000));
        Do("wait 3.1");
        Assert.Equal(2, Spawn.CurrentZombiesCount);
        Assert.Equal(new[] { 0, 2 }, Spawn.zombieWavesRandom);
        // Each cleared wave brings "Wave # n" 2.1 s later and two new zombies within 2 s more; the
        // finish panel never shows.
        KillAll();
        Do("wait 2.1");
        Assert.Equal("Wave # 2", Text("WaveText"));
        Do("wait 2");
        Assert.Equal(2, Spawn.CurrentZombiesCount);
        KillAll();
        Do("wait 2.1");
        Assert.Equal("Wave # 3", Text("WaveText"));
        Assert.False(Active("FinishPanel"));
    }
}
