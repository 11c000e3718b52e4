/*
 * Runs a train between waves of a ZombieSpawn. Start copies each wave's zombie count into waves.
 * Each frame, once the current wave's count in zs reads zero, StartWave is started once; when no
 * zombies remain, the train is stopped and waveCount advances.
 */
using UnityEngine;
using System.Collections;

public class TrainMode : MonoBehaviour
{
    public ZombieSpawn zs;
    public Train_manager train;
    public GameObject platform;

    public bool start;

    public int[] waves;
    int waveCount = 1;
    public bool stop = true;
    

    void Start()
    {
        waves = new int[zs.UseRandomZombieTypes ? zs.zombieWavesRandom.Length : zs.zombieWavesStandart.Length];

        for (int i = 0; i < waves.Length; i++)
        {
            waves[i] = zs.UseRandomZombieTypes ? zs.zombieWavesRandom[i] : zs.zombieWavesStandart[i].zombieCount;
        }
    }

    void Update()
    {
        WaveController();
    }

    IEnumerator StartWave(int Wave)
    {
        // The delay in seconds is the wave's count copied at Start, e.g. a 20-zombie wave waits 20
        // seconds before Moving_State(true).
        yield return new WaitForSeconds(waves[Wave - 1]);
        train.Moving_State(true);

        foreach(GameObject zomb in zs.zombies)
        {
            // Zombies with a local y inside the band, -2 to 2 on the Train scene and -27 to -18
            // elsewhere, are skipped; the rest are parented to platform and killed.
            if(zomb == null || (!(zomb.transform.localPosition.y > (Application.loadedLevelName == "Train" ? 2 : -18))
                && !(zomb.transform.localPosition.y < (Application.loadedLevelName == "Train" ? -2 : -27))))
                continue;

            zomb.transform.SetParent(platform.transform);
            zomb.GetComponent<zombie>().Death();
        }
    }

    void WaveController()
    {
        if ((zs.UseRandomZombieTypes ? zs.zombieWavesRandom[waveCount - 1] : zs.zombieWavesStandart[waveCount - 1].zombieCount) == 0)
        {
            if (!start)
            {
                start = true;
                stop = false;
                StartCoroutine(StartWave(waveCount));
            }

            if (!stop && zs.CurrentZombiesCount == 0)
            {
                stop = true;
                start = false;
                train.Moving_State(false);

                // waveCount stays between 1 and the number of waves, so the index waveCount - 1
                // stays in range.
                if (waveCount < (zs.UseRandomZombieTypes ? zs.zombieWavesRandom.Length : zs.zombieWavesStandart.Length))
                    waveCount += 1;
            }
        }
    }
}
