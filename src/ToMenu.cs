using UnityEngine;

public class ToMenu : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // M loads the scene named "menu", which must be in the build's scene list.
        if (Input.GetKeyDown(KeyCode.M))
        {
            Application.LoadLevel("menu");
        }

    }
}
