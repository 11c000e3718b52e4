using UnityEngine;

//Отключает полученные объект на сцене при значение в памяти равной значению в компоненте.
public class Disabler : MonoBehaviour {
    public string pprefs;
    public int count_i;
	

	void Start () {
        // The key is read as it is, and a missing key gives 0, so count_i 0 also hides the object
        // when nothing has been saved.
        if (PlayerPrefs.GetInt(string.Empty + pprefs) == count_i)
        {
            gameObject.SetActive(false);
        }
	}
}
