/*
 * Checks branches the other tests pass over: records kept only on a win that beats them, the
 * collection bonus and its star, weapon upgrades and ammo fill, bundle purchases, level-gated
 * zombies, and waves with empty type slots. Each test sets its prefs first, then enters through
 * the menu with Launch or loads map1 with Map.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RulesTests : Play
{
    [Fact]
    public void Records_are_kept_only_on_a_win_that_beats_them_and_a_full_collection_earns_its_bonus_and_a_star()
    {
        // A box record of 2 is set first; only one safe will break, and 1 does not beat 2.
        PlayerPrefs.SetInt("box_level_00", 2);
        Launch(0, "StandartMode");
        var collect = Get<Collect_manager>("Main Camera");
        // Clicks every active document, completing that collection.
        foreach (var d in collect.collection[0].content.Where(d => d.activeSelf).ToArray()) Do("click " + d.name);
        collect.collection[2].content.First(s => s.activeSelf).SendMessage("ApplyDamage", 1000);
        // A lost finish saves no record. The win that follows saves 3 documents and leaves the box
        // record at 2.
        collect.Finish_info(false);
        Assert.Equal(0, PlayerPrefs.GetInt("doc_level_00"));
        Spawn.Finish(true);
        Assert.Equal(3, PlayerPrefs.GetInt("doc_level_00"));
        Assert.Equal(2, PlayerPrefs.GetInt("box_level_00"));
        // After 8 s the documents panel shows its +50 bonus and the completion animation, the
        // boxes panel shows none, and Star_1 shows.
        Do("wait 8");
        Assert.Equal("+50", Text("Panel_Documents/full"));
        Assert.False(Active("Panel_Boxes/full"));
        Assert.Equal("Finish_collection_completed", Get<Animator>("Panel_Documents").lastPlayed);
        Assert.True(Active("Star_1"));
        // 200 in all. Of this, 30 is three documents at 10 each, as in the finish-screen test, and
        // 50 is the bonus; stars_level_00 rises to 2.
        Assert.Equal(100 + 30 + 50 + 20, PlayerPrefs.GetInt("player_cr"));
        Assert.Equal(2, PlayerPrefs.GetInt("stars_level_00"));
    }

    [Fact]
    public void Upgrades_grow_clips_a_short_reserve_fills_a_partial_clip_and_empty_slots_are_skipped()
    {
        // Slots 0 and 2 get 99 and are skipped. Slot 1 holds the rifle (10) and slot 3 the shotgun
        // (20).
        PlayerPrefs.SetInt("slot_0", 99);
        PlayerPrefs.SetInt("slot_1", 10);
        PlayerPrefs.SetInt("slot_2", 99);
        PlayerPrefs.SetInt("slot_3", 20);
        // Two upgrade levels: the rifle clip grows 30 → 36 (3 per level) and the shotgun clip 4 →
        // 6 (1 per level).
        PlayerPrefs.SetInt("upgrades_weapon_1_0_3", 2);
        PlayerPrefs.SetInt("upgrades_weapon_2_0_3", 2);
        // A shotgun reserve of 3 is below its clip of 6, so the clip takes all 3 and the reserve
        // drops to 0.
        PlayerPrefs.SetInt("ammo_weapon_2_0", 3);
        Launch(0, "StandartMode");
        Assert.Equal(1, Player.id_weapon_slot);
        Assert.Equal(30 + 2 * 3, Player.temp_ammo_clip_max[1]);
        Assert.Equal(4 + 2, Player.temp_ammo_clip_max[3]);
        Assert.Equal(3, Player.ammo_clip[3]);
        Assert.Equal(0, PlayerPrefs.GetInt("ammo_weapon_2_0"));
        // Changing weapon goes 1 → 3 → 1, passing over the slots holding 99.
        Do("click Button_change_weapon");
        Assert.Equal(3, Player.id_weapon_slot);
        Do("click Button_change_weapon");
        Assert.Equal(1, Player.id_weapon_slot);
    }

    [Fact]
    public void Bundles_credit_every_bonus_and_a_selected_card_is_not_equipped_again()
    {
        OpenIAB.MarkPaid(Billing.SKU_all_skils);
        // One paid bundle sets all three bonus flags.
        Do("click Button_buy_9");
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("percent_25_damage"), PlayerPrefs.GetInt("money_50_percend"), PlayerPrefs.GetInt("expirians_50_percend")));
        // Clicking the already-selected pistol card plays no sound and leaves the panel open.
        Do("click Pistol");
        Assert.Equal(0, Get<AudioSource>("Main Camera").plays);
        Assert.True(Active("panel_button_weapon"));
    }

    [Fact]
    public void A_zombie_above_the_players_level_is_not_spawned_waves_of_only_such_end_and_hp_grows_with_the_level()
    {
        PlayerPrefs.SetInt("level_player", 2);
        Launch(0, "StandartMode");
        // Changes the prefab shared by the spawner and the Zombie helper to appearance level 3,
        // above the player's 2.
        Spawn.BaseZombieTypes[0].GetComponent<zombie>().ApearenceLevel = 3;
        var z = Zombie(8, 8).GetComponent<zombie>();
        Do("wait 3");
        // The hand-made zombie still has HP 100 + 2 * 20 = 140. The spawner sends none, both waves
        // empty, and the run finishes.
        Assert.Equal(100 + 2 * 20, z.HP);
        Assert.Equal(0, Spawn.CurrentZombiesCount);
        Assert.Equal(new[] { 0, 0 }, Spawn.zombieWavesRandom);
        Assert.True(Active("FinishPanel"));
    }

    [Fact]
    public void A_wave_spawns_past_an_empty_slot_in_its_zombie_types()
    {
        Map("map1");
        Spawn.UseRandomZombieTypes = false;
        // Random types are off and wave 0's types start with null; by 6 s two zombies are up
        // anyway.
        Spawn.zombieWavesStandart[0].ZombieTypes = new[] { null, Spawn.BaseZombieTypes[0] };
        Do("wait 6");
        Assert.Equal(2, Spawn.CurrentZombiesCount);
    }
}
