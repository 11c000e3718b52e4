/*
 * Test panel that edits the spawn settings on the main camera's Modes component. A toggle switches
 * the override on or off, and three input fields give the wave count, the zombies per wave and the
 * maximum zombie count. Each value is kept in PlayerPrefs per map, under test keys suffixed with
 * map_ID, with defaults of 3, 20 and 10.
 */
using UnityEngine;

using UnityEngine.UI;

public class TestZombies : MonoBehaviour
{
    public Toggle toggle;
    bool isChange;
    public GameObject ChangeGroup;
    Modes m;

    public InputField waves, zombies, countZombies;

    void Start()
    {
        m = Camera.main.GetComponent<Modes>();
        waves.text = (PlayerPrefs.HasKey("testWaves" + PlayerPrefs.GetInt("map_ID"))) ? PlayerPrefs.GetInt("testWaves" + PlayerPrefs.GetInt("map_ID")).ToString() : "3";
        zombies.text = (PlayerPrefs.HasKey("testZombiesOnWave" + PlayerPrefs.GetInt("map_ID"))) ? PlayerPrefs.GetInt("testZombiesOnWave" + PlayerPrefs.GetInt("map_ID")).ToString() : "20";
        countZombies.text = (PlayerPrefs.HasKey("testMaxZombies" + PlayerPrefs.GetInt("map_ID"))) ? PlayerPrefs.GetInt("testMaxZombies" + PlayerPrefs.GetInt("map_ID")).ToString() : "10";
    }

    public void OnToggleUse()
    {
        ChangeGroup.SetActive(toggle.isOn);
        m.isChangedZombieSpawn = toggle.isOn;

        if (toggle.isOn)
        {
            // Waves must run first, because Zombies fills the array that Waves creates.
            Waves();
            Zombies();
            CountZombies();
        }
    }

    public void Waves()
    {
        // Text that is not a count of zero or more keeps the current waves.
        int count;
        if (int.TryParse(waves.text, out count) && count >= 0) m.ZombiesOnWaves = new int[count];
        // The saved value is the resulting length, so rejected text saves the old length.
        PlayerPrefs.SetInt("testWaves" + PlayerPrefs.GetInt("map_ID"), m.ZombiesOnWaves.Length);
    }

    public void Zombies()
    {
        for (int i = 0; i < m.ZombiesOnWaves.Length; i++)
        {
            // int.Parse throws FormatException on text that is not a whole number.
            m.ZombiesOnWaves[i] = int.Parse(zombies.text);
        }

        PlayerPrefs.SetInt("testZombiesOnWave" + PlayerPrefs.GetInt("map_ID"), int.Parse(zombies.text));
    }

    public void CountZombies()
    {
        m.MaxZombies = int.Parse(countZombies.text);
        PlayerPrefs.SetInt("testMaxZombies" + PlayerPrefs.GetInt("map_ID"), m.MaxZombies);
    }
} 
