/*
 * Plays a comic intro. On enable it sets the Comix_ flag and hides every panel and the play
 * button. Next_comix then reveals the panels one by one after their wait_time delays, fades them
 * out and shows the button, whose Start_Scene loads map 0 in mode 0.
 */
using UnityEngine;
using System.Collections;

public class Comix : MonoBehaviour {
    public RectTransform[] comixs;
    public float[] wait_time;
    public UnityEngine.UI.Button button_play;

    /// <summary>
    /// Index of the next panel. OnEnable does not reset it, so the sequence continues from its
    /// current value.
    /// </summary>
    public int cur_Comix;

    void OnEnable()
    {
        PlayerPrefs.SetInt("Comix_", 1);
        for (int i=0; i<comixs.Length; i++)
        {
            comixs[i].gameObject.SetActive(false);
        }
        button_play.gameObject.SetActive(false);

        StartCoroutine("Next_comix");
    }

    IEnumerator Next_comix()
    {
        if (comixs.Length > cur_Comix)
        {
            // wait_time needs an entry for every panel index.
            yield return new WaitForSeconds(wait_time[cur_Comix]);
            comixs[cur_Comix].gameObject.SetActive(true);
            cur_Comix++;
            StartCoroutine("Next_comix");
        } 
        else
        {
            // All panels except the last fade over 2.5 s. The last fades separately after 2 s, and
            // the button appears 2 s after that.
            for (int i=0; i< (comixs.Length - 1); i++)
            {
                comixs[i].gameObject.GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0, 2.5f, true);
            }

            yield return new WaitForSeconds(2);

            comixs[comixs.Length - 1].gameObject.GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0, 2, true);

            yield return new WaitForSeconds(2);

            button_play.gameObject.SetActive(true);
        }
    }

    public void Start_Scene()
    {
        Camera.main.GetComponent<menu>().menu_button(0);
        PlayerPrefs.SetInt("map_ID", 0);
        Camera.main.GetComponent<Modes>().LoadMode(0);
    }
}
