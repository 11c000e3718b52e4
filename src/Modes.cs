/*
 * Holds the settings for each game mode and hands them to the next scene through PlayerPrefs.
 * LoadMode(int) casts the number to a ZombieModes value and runs that mode's setup method, which
 * fills the M-prefixed fields, most of them by map number. LoadMode() then writes the mode,
 * optional spawn overrides and the mode's own fields under z-prefixed keys, and finally the map's
 * scene is loaded. The setup has to run before the write, because the write only copies the
 * fields. isChangedZombieSpawn, MaxZombies and ZombiesOnWaves may also be set from outside before
 * LoadMode is called, as TestZombies does.
 */
using UnityEngine;

public class Modes : MonoBehaviour
{
    /// <summary>
    /// РЕЖИМЫ ИГРЫ
    /// </summary>
    public ZombieSpawn.ZombieModes Mode;

    /// <summary>
    /// When true, LoadMode also saves MaxZombies and ZombiesOnWaves; TimeSurvive and Endless set it
    /// for maps 1 to 5, and nothing in this class clears it.
    /// </summary>
    public bool isChangedZombieSpawn;
    public int MaxZombies;
    /// <summary>
    /// One zombie count per wave; its Length is saved as zWaves and each entry as zZombiesOnWaves
    /// plus its index.
    /// </summary>
    public int[] ZombiesOnWaves;
    
    /// <summary>
    /// РЕЖИМ 1
    /// </summary>
    public string[] weapons;
    /// <summary>
    /// Index into menu.pref_icon_weapon, which weapons mirrors by index.
    /// </summary>
    public int M1WeaponID;

    /// <summary>
    /// РЕЖИМ 2
    /// </summary>

    public menu menuClass;
    public float M2MedicineHP;
    public float M2DamageHP;

    /// <summary>
    /// РЕЖИМ 3
    /// </summary>
    public int M3CountKanistru;
    public int M3Money;
    public int M3Exp;

    /// <summary>
    /// РЕЖИМ 4
    /// </summary>
    public float M4HP;

    /// <summary>
    /// РЕЖИМ 5
    /// </summary>
    public float M5HP;  //Hostage HP
    public int M5AllCount;
    public int M5MapCount;

    /// <summary>
    /// РЕЖИМ 6
    /// </summary>
    public float M6HP;

    /// <summary>
    /// РЕЖИМ 7
    /// </summary>
    public float M7Time;

    /// <summary>
    /// РЕЖИМ 8
    /// </summary>
    public int M8Count;

    /// <summary>
    /// Editor context-menu action that rebuilds weapons from the slot_info names of
    /// menuClass.pref_icon_weapon, keeping the same indices.
    /// </summary>
    [ContextMenu("Обновить названия оружий")]
    void AddNames()
    {
        weapons = new string[menuClass.pref_icon_weapon.Length];
        for (int i = 0; i < menuClass.pref_icon_weapon.Length; i++)
        {
            weapons[i] = menuClass.pref_icon_weapon[i].GetComponent<slot_info>().name_elemtnt;
        }
    }

    public void LoadMode(int mode)
    {
        // Numbers with no matching case are still saved as zMode and still load the scene, with
        // the fields left as they were.
        Mode = (ZombieSpawn.ZombieModes)mode;

        switch (Mode)
        {
            case ZombieSpawn.ZombieModes.StandartMode:
                StandartMode();
                break;

            case ZombieSpawn.ZombieModes.OneWeapon:
                OneWeapon();
                break;

            case ZombieSpawn.ZombieModes.LowHP:
                LowHp();
                break;

            case ZombieSpawn.ZombieModes.Kanistru:
                Kanistru();
                break;

            case ZombieSpawn.ZombieModes.Chuvak:
                Chuvak();
                break;

            case ZombieSpawn.ZombieModes.Perevod:
                Perevod();
                break;

            case ZombieSpawn.ZombieModes.FatBoss:
                FatBoss();
                break;

            case ZombieSpawn.ZombieModes.TimeSurvive:
                TimeSurvive();
                break;

            case ZombieSpawn.ZombieModes.Endless:
                Endless();
                break;
        }

        LoadMode();
        // The scene build index is map_ID + 1, e.g. map_ID 0 loads index 1.
        Application.LoadLevel(PlayerPrefs.GetInt("map_ID") + 1);
    }
    #region Modes

    void StandartMode()
    {

    }

    void OneWeapon()
    {
        // Picks a random weapon; at player level 0 it always takes weapon 0, otherwise it rerolls
        // until the weapon's level_available is at or below level_player.
        M1WeaponID = Random.Range(0, weapons.Length);

        if (PlayerPrefs.GetInt("level_player") == 0)
            M1WeaponID = 0;

        else
            while (GetComponent<menu>().pref_icon_weapon[M1WeaponID].GetComponent<slot_info>().level_available > PlayerPrefs.GetInt("level_player"))
                M1WeaponID = Random.Range(0, weapons.Length);
    }

    void LowHp()
    {
        M2DamageHP = 0.2f;
        M2MedicineHP = 2f;
    }

    void Kanistru()
    {
        // The map number is map_ID + 1, e.g. map_ID 2 selects case 3, giving a count of 7, 200 exp
        // and 100 money; numbers outside 1 to 5 keep the earlier values.
        switch (PlayerPrefs.GetInt("map_ID") + 1)
        {
            case 1:
                M3CountKanistru = 3;
                M3Exp = 25;
                M3Money = 15;
                break;

            case 2:
                M3CountKanistru = 5;
                M3Exp = 50;
                M3Money = 25;
                break;

            case 3:
                M3CountKanistru = 7;
                M3Exp = 200;
                M3Money = 100;
                break;

            case 4:
                M3CountKanistru = 9;
                M3Exp = 500;
                M3Money = 250;
                break;

            case 5:
                M3CountKanistru = 11;
                M3Exp = 1000;
                M3Money = 500;
                break;
        }
    }

    void Chuvak()
    {
        M4HP = 50;
    }

    void Perevod()
    {
        // These two values are the same on every map; only M5AllCount depends on the map, from 6
        // on map 1 to 50 on map 5.
        M5HP = 20;
        M5MapCount = 2;

        switch (PlayerPrefs.GetInt("map_ID") + 1)
        {
            case 1:
                M5AllCount = 6;
                break;

            case 2:
                M5AllCount = 12;
                break;

            case 3:
                M5AllCount = 18;
                break;

            case 4:
                M5AllCount = 30;
                break;

            case 5:
                M5AllCount = 50;
                break;
        }
    }

    void FatBoss()
    {
        M6HP = 30;
    }

    void TimeSurvive()
    {
        // Every map turns on the spawn override; MaxZombies and M7Time both grow with the map
        // number, from 10 and 60 on map 1 to 30 and 300 on map 5.
        switch (PlayerPrefs.GetInt("map_ID") + 1)
        {
            case 1:
                isChangedZombieSpawn = true;
                MaxZombies = 10;
                M7Time = 60;
                break;

            case 2:
                isChangedZombieSpawn = true;
                MaxZombies = 12;
                M7Time = 120;
                break;

            case 3:
                isChangedZombieSpawn = true;
                MaxZombies = 15;
                M7Time = 180;
                break;

            case 4:
                isChangedZombieSpawn = true;
                MaxZombies = 20;
                M7Time = 210;
                break;

            case 5:
                isChangedZombieSpawn = true;
                MaxZombies = 30;
                M7Time = 300;
                break;
        }
    }

    void Endless()
    {
        // Same pattern as TimeSurvive, with MaxZombies going from 30 to 50 and M8Count from 15 to
        // 35, in steps of 5.
        switch (PlayerPrefs.GetInt("map_ID") + 1)
        {
            case 1:
                isChangedZombieSpawn = true;
                MaxZombies = 30;
                M8Count = 15;
                break;

            case 2:
                isChangedZombieSpawn = true;
                MaxZombies = 35;
                M8Count = 20;
                break;

            case 3:
                isChangedZombieSpawn = true;
                MaxZombies = 40;
                M8Count = 25;
                break;

            case 4:
                isChangedZombieSpawn = true;
                MaxZombies = 45;
                M8Count = 30;
                break;

            case 5:
                isChangedZombieSpawn = true;
                MaxZombies = 50;
                M8Count = 35;
                break;
        }
    }
    #endregion

    public void LoadMode()
    {
        // zChangeSpawn ends up as 1 or 0 on every call, because one of the branches below always
        // writes it.
        PlayerPrefs.DeleteKey("zChangeSpawn");
        PlayerPrefs.SetInt("zMode", (int)Mode);

        if(isChangedZombieSpawn)
        {
            PlayerPrefs.SetInt("zChangeSpawn", 1);

            PlayerPrefs.SetInt("zMaxZombies", MaxZombies);
            PlayerPrefs.SetInt("zWaves", ZombiesOnWaves.Length);
            // Entries beyond the current Length, left from a longer earlier list, stay in
            // PlayerPrefs; only zWaves marks how many are current.
            for (int i = 0; i < ZombiesOnWaves.Length; i++)
                PlayerPrefs.SetInt("zZombiesOnWaves" + i, ZombiesOnWaves[i]);
        }
        else
        {
            PlayerPrefs.SetInt("zChangeSpawn", 0);
        }

        // Only the chosen mode's keys are written, so keys from other modes stay from earlier
        // sessions. OneWeapon saves the class, id and clip count of the weapon at M1WeaponID.
        switch (Mode)
        {
            case ZombieSpawn.ZombieModes.OneWeapon:
                PlayerPrefs.SetInt("zMode1Class", (int)GetComponent<menu>().pref_icon_weapon[M1WeaponID].GetComponent<slot_info>().TypeWeapon);
                PlayerPrefs.SetInt("zMode1Weapon", GetComponent<menu>().pref_icon_weapon[M1WeaponID].GetComponent<slot_info>().id_number_element);
                PlayerPrefs.SetInt("zMode1Clips", GetComponent<menu>().pref_icon_weapon[M1WeaponID].GetComponent<slot_info>().ammo_clip);
                break;

            case ZombieSpawn.ZombieModes.LowHP:
                PlayerPrefs.SetFloat("zMode2Medicine", M2MedicineHP);
                PlayerPrefs.SetFloat("zMode2Damage", M2DamageHP);
                break;
            
            case ZombieSpawn.ZombieModes.Kanistru:
                PlayerPrefs.SetInt("zMode3Count", M3CountKanistru);
                PlayerPrefs.SetInt("zMode3Money", M3Money);
                PlayerPrefs.SetInt("zMode3Exp", M3Exp);
                break;

            case ZombieSpawn.ZombieModes.Chuvak:
                PlayerPrefs.SetFloat("zMode4HP", M4HP);
                break;

            case ZombieSpawn.ZombieModes.Perevod:
                PlayerPrefs.SetFloat("zMode5HP", M5HP);
                PlayerPrefs.SetInt("zMode5All", M5AllCount);
                PlayerPrefs.SetInt("zMode5Map", M5MapCount);
                break;

            case ZombieSpawn.ZombieModes.FatBoss:
                PlayerPrefs.SetFloat("Mode6HP", M6HP);
                break;

            case ZombieSpawn.ZombieModes.TimeSurvive:
                PlayerPrefs.SetFloat("zMode7Time", M7Time);
                break;

            case ZombieSpawn.ZombieModes.Endless:
                PlayerPrefs.SetInt("zMode8Count", M8Count);
                break;
        }
    }
}
