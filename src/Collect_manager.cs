/*
 * Tracks per-level collectibles in an array of colletion_items, whose entries 0, 1 and 2 are read
 * and written under the doc, dest and box PlayerPrefs keys. Start loads the previous best counts
 * and then lets each entry choose which items appear. Collected_item and Destroyed_object receive
 * reports from Collect_Item and Broken_Object and route each one to every entry of matching type.
 * Finish_info stores higher counts after a win.
 */
using UnityEngine;

public class Collect_manager : MonoBehaviour {
    public int mapGold;
    public LayerMask layerMask;

    /// <summary>
    /// Needs at least three entries, since Start and Finish_info index 0 to 2 directly. Keys join a
    /// prefix, map_ID and zMode as text: map_ID 3 with zMode 1 gives doc_level_31.
    /// </summary>
    public colletion_items[] collection;

    // Use this for initialization
    void Start () {
        //Docs
        collection[0].old_count = PlayerPrefs.GetInt("doc_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"));
        //Destroyed
        collection[1].old_count = PlayerPrefs.GetInt("dest_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"));
        //Skrin
        collection[2].old_count = PlayerPrefs.GetInt("box_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"));


        for (int i=0; i < collection.Length; i++) {
			collection[i].Initialize();
		}
    }

	/// <summary>
	/// Every matching entry counts the item, so two entries of the same type would both count it.
	/// </summary>
	public void Collected_item (Collect_Item item) {
		for (int i = 0; i < collection.Length; i++) {
			if (item.type == collection[i].type) {
				collection[i].Collected(item);
			}
		}
	}

	public void Destroyed_object (Broken_Object item) {
		for (int i = 0; i < collection.Length; i++) {
			if (item.type == collection[i].type) {
				collection[i].Destroyed();
			}
		}
	}

    /// <summary>
    /// Nothing is saved on a loss. On a win a count is written only when it beats the stored best,
    /// so each key holds that level's maximum.
    /// </summary>
    public void Finish_info(bool isWin)
    {
        if (isWin)
        {
            if (collection[0].count > collection[0].old_count)
            {
                PlayerPrefs.SetInt("doc_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"), collection[0].count);
            }
            if (collection[1].count > collection[1].old_count)
            {
                PlayerPrefs.SetInt("dest_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"), collection[1].count);
            }
            if (collection[2].count > collection[2].old_count)
            {
                PlayerPrefs.SetInt("box_level_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"), collection[2].count);
            }
        }
    }
}

[System.Serializable]
public class colletion_items {
    public Collection_item_types type;
    [HideInInspector]
    public int old_count;
    public int count;
    public UnityEngine.UI.Text text_count;
    public UnityEngine.UI.Text text_count_pause;
    public GameObject[] content;
    public bool isCollectFinish = false;

    [HideInInspector]
    public int count_active;
    public float cost_per_one;
    public float cost_full;

    Animator anim;


    /// <summary>
    /// Collected and Destroyed play anim only when text_count's parent has one.
    /// </summary>
    public void Collected(Collect_Item item) {
        count++;
		item.gameObject.SetActive(false);
        if (text_count) {
            text_count.text = count + "/" + count_active;
        }
        if (text_count_pause) {
          text_count_pause.text = count + "/" + count_active;
        }

        if (count_active == count) isCollectFinish = true;

        if (anim) anim.Play("Null");
    }

    /// <summary>
    /// Same as Collected, but there is no object to hide here because the Broken_Object destroys
    /// itself.
    /// </summary>
    public void Destroyed() {
        count++;
        if (text_count) {
            text_count.text = count + "/" + count_active;
        }
        if (text_count_pause) {
				text_count_pause.text = count + "/" + count_active;
		}

        if (count_active == count) isCollectFinish = true;

        if (anim) anim.Play("Null");
    }

	public void Initialize() {
		// The default is one per content object. Documents instead take the stored doc_level_max
		// key, which reads 0 when unset, and safes are fixed at 3.
		count_active = content.Length;
        if (type == Collection_item_types.Document) count_active = PlayerPrefs.GetInt("doc_level_max_" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"));
        if (type == Collection_item_types.Safe) count_active = 3;

        // text_count must have a parent; that parent's Animator, if any, is played on each count.
        if (text_count) anim = text_count.transform.parent.GetComponent<Animator>();

        if (type == Collection_item_types.Document | type == Collection_item_types.Safe) {
			if (content.Length > 0) {
				for (int i = 0; i < content.Length; i++) {
					// Only documents get a Collect_Item, tagged with this entry's type so that
					// clicks route back here. All content starts hidden.
					if (type == Collection_item_types.Document) { Collect_Item ci = content[i].AddComponent<Collect_Item>(); ci.type = type;}
					content[i].SetActive(false);
				}

				// a counts the filled slots; each draw b is repeated until it misses every filled
				// slot.
				int a = 0;
                // count_active+1 distinct indices are drawn, at most one per entry. The first slot
                // picks an index without showing it, so count_active items become visible. Unfilled
                // slots hold -1, so any index can be drawn.
                int[] drawn_ids = new int[Mathf.Min(count_active+1, content.Length)];
                for (int n = 0; n < drawn_ids.Length; n++) drawn_ids[n] = -1;
                bool isSame = false;
                // The loop ends because drawn_ids is never longer than content, so enough distinct
                // indices exist. A safe with five content objects gets four slots and three shown;
                // count_active 0 gives one slot and none shown.
                while (a < drawn_ids.Length)
                {
                    isSame = false;
                    int b = Random.Range(0, content.Length);
                    // The first draw skips the duplicate check, since nothing is recorded yet.
                    if (a == 0)
                    {
                        drawn_ids[a] = b;
                        a++;
                    }
                    else
                    {
                        foreach (int c in drawn_ids)
                        {
                            if (c == b) isSame = true;
                        }
                        if (!isSame)
                        {
                            drawn_ids[a] = b;
                            content[b].SetActive(true);
                            a++;
                        }
                    }
                }
            }
		}

		if (type == Collection_item_types.BrokenObject | type == Collection_item_types.Safe) {
			for (int i = 0; i < content.Length; i++) {
				// Each content object of these types must carry a Broken_Object; the flag makes
				// its destruction report to Destroyed_object.
				content[i].GetComponent<Broken_Object>().isSendMessage = true;
			}
		}

        if (text_count)
        {
            text_count.text = "0/" + count_active;
        }
        if (text_count_pause)
        {
            text_count_pause.text = "0/" + count_active;
        }
    }
}
