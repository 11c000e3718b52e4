/*
 * An enemy walks a NavMesh2D path toward a target chosen from the ZombieSpawn on the main camera.
 * When a short forward ray hits a breakable object or the player, it switches to attacking and
 * deals Damage on a timer. Other scripts hurt it through ApplyDamage by SendMessage. At zero HP,
 * Death pays rewards to the main player, and RemoveZomb unregisters the zombie from ZombieSpawn
 * and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombie : MonoBehaviour {
    public int ApearenceLevel;
    public int Exp;
    public int Money;

    AudioSource Audio;
    public AudioClip soundRun;
    public AudioClip soundDeath;
    public GameObject[] pref_blood;

    [Header("Скорость передвижения")]
    public float speed_move;
    [Header("Уровень здоровья")]
    public float HP;
    [Header("Прирост здоровья за уровень")]
    public float HPLevel;
    [Header("Урон")]
    public float Damage;
    [Header("Скорость атаки")]
    public float timer_attack;

    public LayerMask layerMask;

    public Transform my_transform;
    public Transform target;
    public Transform target_barier;

    CircleCollider2D collider_zombie;

    public List<Vector2> path;

    float temp_timer_attack;

    public SpriteRenderer body;
    public Sprite sprite_dead;

    bool attack_barier;
    bool attack_player;
    bool isAttack;
    bool dead;

    ZombieSpawn zs;
    public GameObject explosion;
    Animator anim;

    // Use this for initialization
    void Start () {
        zs = Camera.main.GetComponent<ZombieSpawn>();

        Audio = gameObject.GetComponent<AudioSource>();
        Audio.clip = soundRun;
        Audio.Play();
        Audio.loop = true;
        Audio.volume = 0.15f;

        my_transform = transform;
        anim = body.GetComponent<Animator>();
        collider_zombie = GetComponent<CircleCollider2D>();

        // HP grows with the saved player level: HP 100, HPLevel 20 and level 3 give 160.
        HP += (HPLevel * PlayerPrefs.GetInt("level_player"));
        dead = false;

        temp_timer_attack = 0;
        attack_barier = false;
        attack_player = false;

        // In Chuvak mode the target is the hostage or the player with equal odds, since
        // Random.Range(0, 2) returns 0 or 1. In every other mode it is the player.
        target = (zs.zombieModes == ZombieSpawn.ZombieModes.Chuvak) ? ((Random.Range(0, 2) == 0) ? zs.Mode4Hostage.transform : zs.mainPlayer.transform) : zs.mainPlayer.transform;

        // This clears any Inspector value, so Death shows an explosion only if one is assigned
        // later.
        explosion = null;
	}
	
	// Update is called once per frame
	void Update () {
        //Перемещение
        if (!dead & !attack_barier & !attack_player)
        {
            // The path is recomputed only on frames that are multiples of 50, so the zombie may
            // stand still until the first such frame.
            if (Time.frameCount % 50 == 0)
            {
                path = NavMesh2D.GetSmoothedPath(transform.position, target.position);
            }
            if (path != null && path.Count > 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, path[0], speed_move * Time.deltaTime);
                Vector2 fwd = new Vector2(path[0].x - my_transform.position.x, path[0].y - my_transform.position.y);
                fwd.Normalize();
                // Only the z angle of the look rotation is kept, which turns the sprite within the
                // 2D plane.
                Quaternion endRotation = Quaternion.LookRotation(fwd, new Vector3(0, 0, 2f));
                Quaternion slerp = Quaternion.Lerp(my_transform.rotation, endRotation, 5f * Time.deltaTime);
                my_transform.rotation = Quaternion.Euler(my_transform.eulerAngles.x, my_transform.eulerAngles.y, slerp.eulerAngles.z);
                // Within 0.02 units a waypoint counts as reached, and the next one becomes the
                // goal.
                if (Vector2.Distance(transform.position, path[0]) < 0.02f)
                {
                    path.RemoveAt(0);
                }
            }
        }

        //Рейкаст луч
        RaycastHit2D hit2d_r = Physics2D.Raycast(transform.position, transform.TransformDirection(-Vector2.up), 0.5f, layerMask);
        // The ray runs 0.5 units along local down, the zombie's facing side, and only hits
        // layerMask layers.
        if (hit2d_r.collider != null)
        {
            // A tag alone is not enough for barriers; the hit object must also carry a
            // Broken_Object to receive ApplyDamage.
            if (hit2d_r.collider.tag == "broken_object" && hit2d_r.collider.GetComponent<Broken_Object>())
            {
                target_barier = hit2d_r.collider.transform;
                attack_barier = true;
            }
            if (hit2d_r.collider.tag == "Player" & !attack_player)
            {
                target_barier = hit2d_r.collider.transform;
                attack_player = true;
            }
        }

        //Атака
        if (target_barier != null)
        {
            float distanceToTarget = Vector2.Distance(my_transform.position, target_barier.position);
            //Атака препятствия
            if (attack_barier)
            {
                if (temp_timer_attack <= 0) target_barier.SendMessage("ApplyDamage", Damage);

                Quaternion endRotation = Quaternion.LookRotation(target_barier.transform.position - my_transform.position,
                   new Vector3(0, 0, 2f));
                Quaternion slerp = Quaternion.Lerp(my_transform.rotation, endRotation, 10f * Time.deltaTime);
                my_transform.rotation = Quaternion.Euler(my_transform.eulerAngles.x, my_transform.eulerAngles.y, slerp.eulerAngles.z);

                // The timer counts down while positive and otherwise reloads timer_attack. With
                // timer_attack 1, damage lands on the first frame and then about once a second.
                temp_timer_attack = (temp_timer_attack > 0) ? (temp_timer_attack -= Time.deltaTime) : temp_timer_attack = timer_attack;
            }
            //Атака игрока
            if (attack_player)
            {
                if (temp_timer_attack <= 0) target_barier.gameObject.SendMessage("ApplyDamage", Damage);

                // In range, the timer cycles as it does for barriers. Out of range it is zeroed so
                // the next contact hits at once, and the cancel check below drops the target.
                if (distanceToTarget <= 1.0f)
                {
                    temp_timer_attack = (temp_timer_attack > 0) ? (temp_timer_attack -= Time.deltaTime) : temp_timer_attack = timer_attack;
                }
                else
                {
                    Quaternion slerp = Quaternion.Lerp(my_transform.rotation, target_barier.rotation, 5.0f * Time.deltaTime);
                    my_transform.rotation = Quaternion.Euler(my_transform.eulerAngles.x, my_transform.eulerAngles.y, -slerp.eulerAngles.z);

                    temp_timer_attack = 0;
                }
                
            }

            //Отмена атаки
            if (distanceToTarget > 1)
            {
                // Beyond 1 unit, both attack modes end and movement resumes next frame. A
                // destroyed target compares equal to null in Unity, which sends control to the
                // else branch with the same effect.
                target_barier = null;
                attack_player = false;
                attack_barier = false;
            }

        } else { attack_player = false; attack_barier = false; }

        if (attack_player | attack_barier)
        {
            isAttack = true;
        }
        if (!attack_player & !attack_barier)
        {
            isAttack = false;
        }

        //Смерть
        if (HP <= 0 & !dead)
        {
            // Death runs once because it sets dead. From then on the Animator's isAttack is no
            // longer updated.
            Death();
        } else
        {
            anim.SetBool("isAttack", isAttack);
        }
    }

    public void Death()
    {
        if (explosion) explosion.SetActive(true);
        Audio.volume = 0.5f;
        Audio.clip = soundDeath;
        Audio.Play();
        Audio.loop = false;

        transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 0;
        StartCoroutine(RemoveZomb());
        // Removing the Rigidbody2D and collider lets the corpse stop blocking other bodies.
        GetComponent<CircleCollider2D>().radius = 0;
        GetComponent<CircleCollider2D>().isTrigger = true;
        my_transform.position = new Vector3(my_transform.position.x, my_transform.position.y, 0.6f);
        dead = true;

        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<CircleCollider2D>());

        // Rewards go to zs.mainPlayer whatever dealt the final hit.
        zs.mainPlayer.Kills += 1;
        zs.mainPlayer.Exp += Exp;
        zs.mainPlayer.Money += Money;

        anim.Play("Dead");
    }

    IEnumerator RemoveZomb() {
        yield return new WaitForEndOfFrame();
        // Unregisters unless the mode is FatBoss and this object is zs.Mode6FatBoss; the |
        // operator evaluates both sides.
        if (zs.zombieModes != ZombieSpawn.ZombieModes.FatBoss | gameObject != zs.Mode6FatBoss)
        {
            zs.CurrentZombiesCount--;
            zs.zombies.Remove(gameObject);
        }
        Destroy(gameObject, 5.0f);
        // Removing this component at once stops Update, while the object stays for 5 s as a
        // corpse.
        Destroy(this);
    }

    private void ApplyDamage(float damage)
    {
        // Hits after HP reaches zero are ignored. Each accepted hit spawns one random blood
        // prefab, so pref_blood needs at least one entry.
        if (HP > 0)
        {
            HP -= damage;

            int a = Random.Range(0, pref_blood.Length);
            Instantiate(pref_blood[a], transform.position, Quaternion.identity);
        }
    }
}
