/*
 * A breakable object (door, shelf, barrel or safe) loses durability through ApplyDamage, which
 * other scripts reach by SendMessage and the B key calls with 1. Once durability drops below zero
 * it hides or disables parts of itself according to State, activates Objects, deactivates
 * Disable_objects, may report to the main camera, and then destroys itself.
 */
using UnityEngine;

public class Broken_Object : MonoBehaviour {
    public States_Broken_obj State;
    /// <summary>
    /// colletion_items.Initialize sets this for BrokenObject and Safe entries. When true, breaking
    /// sends Destroyed_object to the main camera.
    /// </summary>
    public bool isSendMessage;

    [Header("--if Door--")]
    public float durability;

    public GameObject[] Objects;
    public GameObject[] Disable_objects;

    SpriteRenderer spr;
    BoxCollider2D col;
    CircleCollider2D col_cir;

	public Collection_item_types type = Collection_item_types.BrokenObject;
	public Material_states cur_Material = Material_states.wood;

    void Start() {
        col = GetComponent<BoxCollider2D>();
        col_cir = GetComponent<CircleCollider2D>();
        spr = GetComponent<SpriteRenderer>();

        if (State == States_Broken_obj.Safe) {
            // Safes scale with the saved player level: level 2 gives 150 + 100 = 250 durability.
            // Other states keep the Inspector value.
            durability = 150 + (50 * PlayerPrefs.GetInt("level_player"));        
        }
    }
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.B)) ApplyDamage(1);
    }

    void ApplyDamage(float damage) {
        durability -= damage;

        // A safe's sprite hides once durability drops under 100, before the safe breaks.
        if (durability < 100 && State == States_Broken_obj.Safe) {
            spr.enabled = false;
        }

        // The test is strictly below zero, so durability of exactly 0 does not break the object.
        if (durability < 0) {
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            if (State == States_Broken_obj.Door) gameObject.layer = 2;
            if (State == States_Broken_obj.Shelf | State == States_Broken_obj.Barrel)
            {
                if (col) col.enabled = false;
                if (col_cir) col_cir.enabled = false;

                spr.enabled = false;
            }
            if (State == States_Broken_obj.Safe && col) {
                col.enabled = false;
            }

            //Активаци объектов
            if (Objects.Length > 0)
            {
                for (int i = 0; i < Objects.Length; i++)
                {
                    Objects[i].SetActive(true);
                    // Moving each object to this object's parent, or to the scene root, keeps it
                    // alive when the Destroy below removes this object and its children.
                    if (transform.parent != null) Objects[i].transform.SetParent(transform.parent);
                    else Objects[i].transform.parent = null;
                }
            }
            if (Disable_objects.Length > 0)
            {
                for (int i = 0; i < Disable_objects.Length; i++)
                {
                    Disable_objects[i].SetActive(false);
                }
            }

            //Удаление
            if(isSendMessage) Camera.main.SendMessage("Destroyed_object", this);
            Destroy(gameObject);
        }
    }
}
