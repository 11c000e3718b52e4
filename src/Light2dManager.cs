/*
 * Sets up the 2D lighting for the difficulty chosen in `state`. `Awake` caches the
 * `LightingSystem` on the same object. `Start` then uses the state's enum position to choose the
 * wall, outer ambient and inner ambient colours from three parallel arrays. Next it switches the
 * flashlight sprites and the lamp parent on or off, and finally paints every assigned wall and
 * ambient sprite.
 */
using UnityEngine;

public class Light2dManager : MonoBehaviour {

	/// <summary>
	/// The order of these values matters: Easy through Impossible map to positions 0 to 3 in each
	/// colour array.
	/// </summary>
	public enum difficult_states{Easy, Normal, Hard, Impossible};
	public difficult_states state = difficult_states.Normal;
	public int dif_lvl;
	public Color Color_Walls;
	public Color Color_ambient_outer_light;
	public Color Color_ambient_iner_light;
	public Color[] m_color_walls;         
	public Color[] m_color_ambient_outer_light;
	public Color[] m_color_ambient_iner_light;
	public Light2D.LightingSystem scr_Lighting_System;
	public Light2D.LightObstacleSprite[] Walls;
	public Light2D.LightSprite[] Ambient_outer_light;
	public Light2D.LightSprite[] Ambient_iner_light;
    public Light2D.LightSprite[] Fonar_Light;

    [Header ("----- For Finding Source -----")]
	public GameObject Walls_Father;
	public GameObject ambient_outer_light_father;
    public GameObject ambient_iner_light_father;
    public GameObject fonar_light_father;
    public GameObject lamp_light_father;


	void Awake () {
		// This is cached in Awake so it is ready when Start disables it on Easy.
		scr_Lighting_System = GetComponent<Light2D.LightingSystem> ();
	}

	// Use this for initialization
	void Start () {
		// GetHashCode of this enum gives its position, so each m_color array needs at least four
		// entries.
		Color_Walls = m_color_walls [state.GetHashCode ()];                  
		Color_ambient_outer_light = m_color_ambient_outer_light [state.GetHashCode ()];           
		Color_ambient_iner_light = m_color_ambient_iner_light [state.GetHashCode ()];             

        switch (state) {
		// Easy is the only state that also disables the whole lighting system.
		case (difficult_states.Easy):

                if (Fonar_Light.Length > 0) {
                    for (int i = 0; i < Fonar_Light.Length; i++) {
                        Fonar_Light[i].gameObject.SetActive(false);
                    }
                }

                if (lamp_light_father) {
                    lamp_light_father.SetActive(false);
                }

                scr_Lighting_System.enabled = false;
			break;
		case (difficult_states.Normal):

                if (Fonar_Light.Length > 0)
                {
                    for (int i = 0; i < Fonar_Light.Length; i++)
                    {
                        Fonar_Light[i].gameObject.SetActive(false);
                    }
                }

                if (lamp_light_father) {
                    lamp_light_father.SetActive(false);
                }
                break;
		// Hard is the only state that turns the flashlights and lamps on.
		case (difficult_states.Hard):

                if (Fonar_Light.Length > 0)
                {
                    for (int i = 0; i < Fonar_Light.Length; i++)
                    {
                        Fonar_Light[i].gameObject.SetActive(true);
                    }
                }

                if (lamp_light_father) {
                    lamp_light_father.SetActive(true);
                }

                break;
		case (difficult_states.Impossible):

                if (Fonar_Light.Length > 0)
                {
                    for (int i = 0; i < Fonar_Light.Length; i++)
                    {
                        Fonar_Light[i].gameObject.SetActive(false);
                    }
                }

                if (lamp_light_father) {
                    lamp_light_father.SetActive(false);
                }

                break;
		}

		// Each group of sprites gets one shared colour. An empty array leaves its group untouched.
		if (Walls.Length > 0) {			
			for (int i = 0; i < Walls.Length; i++) {		
				Walls [i].Color = Color_Walls;
			}
		}

		if (Ambient_outer_light.Length > 0) {			
			for (int i = 0; i < Ambient_outer_light.Length; i++) {		
				Ambient_outer_light [i].Color = Color_ambient_outer_light;
			}
		}

		if (Ambient_iner_light.Length > 0) {			
			for (int i = 0; i < Ambient_iner_light.Length; i++) {		
				Ambient_iner_light [i].Color = Color_ambient_iner_light;
			}
		}

	}

}
