/*
 * Moves a hostage along a NavMesh2D path toward a target picked by the ZombieSpawn mode, and shows
 * its health on a UI bar and on a sprite. Start fixes the target and the starting hp, which is
 * kept in temp_hp as the divisor of every health ratio. Each frame, Controller walks the path and,
 * in Perevod mode, resets or removes the hostage at the end of it. HealthArrow then redraws the
 * sprite. ApplyDamage ends the game through Finish(false) when hp first reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;


public class HostageController : MonoBehaviour
{
    ZombieSpawn zs;
    UI_element ui;
    /// <summary>
    /// Set once the Perevod end-of-path step has run, so that step runs once per arrival; it is
    /// cleared again while a non-empty path is being walked.
    /// </summary>
    bool finish;

    [HideInInspector]
    public SpriteRenderer body;

    [HideInInspector]
    public SpriteRenderer health;

    [HideInInspector]
    public Transform HealthSize;

    [HideInInspector]
    public Transform target;

    public Sprite[] skins;

    [HeaderAttribute("Скорость передвижения")]
    public float speed;
    public float hp = 1000;

    List<Vector2> path;

    float temp_hp;

    void Start()
    {
        body.sprite = skins[Random.Range(0, skins.Length)];
        zs = Camera.main.GetComponent<ZombieSpawn>();

        switch (zs.zombieModes)
        {
            case ZombieSpawn.ZombieModes.Chuvak:
                target = zs.mainPlayer.transform;
                break;

            case ZombieSpawn.ZombieModes.Perevod:
                target = zs.Mode5B;
                // Perevod hp is Mode5HostageHP percent of the player's HP, e.g. 20 and 150 give
                // 30.
                hp = (zs.Mode5HostageHP / 100f) * zs.mainPlayer.player_HP;
                break;
        }

        temp_hp = hp;

        ui = zs.GetComponent<UI_element>();
    }

    void Update()
    {
        Controller();
        HealthArrow();
    }

    void Controller()
    {
        if (hp > 0)
        {
            // Repaths on every 50th frame, aiming 1 unit above the target; until the first repath,
            // path is null and the hostage stands still.
            if (Time.frameCount % 50 == 0)
            {
                path = NavMesh2D.GetSmoothedPath(transform.position, new Vector2(target.position.x, target.position.y + 1f));
            }

            if (path != null && path.Count != 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, path[0], speed * Time.deltaTime);
               
                Vector2 targetDir = new Vector2(path[0].x - transform.position.x, path[0].y - transform.position.y);
                targetDir.Normalize();

                Quaternion lookRotation = Quaternion.LookRotation(targetDir,new Vector3(0,0,2));
                Quaternion fromAngle = Quaternion.Lerp(transform.rotation, lookRotation, 5f * Time.deltaTime);
                transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, fromAngle.eulerAngles.z);

                if(Vector2.Distance(transform.position, path[0]) < 0.02f)
                {
                    path.RemoveAt(0);
                }

                finish = false;
            }
            else if(zs.zombieModes == ZombieSpawn.ZombieModes.Perevod && !finish)
            {
                // A null path (no repath yet) does not count as arrival; only a list emptied by
                // reaching its waypoints does.
                if(path != null && path.Count == 0)
                {
                    if (zs.Mode5Vsego > 0)
                    {
                        zs.Mode5Vsego -= 1;
                        hp = temp_hp;
                        transform.position = zs.Mode5A.position;
                    }
                    else
                    {
                        Destroy(gameObject);
                        zs.Mode5CurrentSpawn -= 1;
                    }

                    finish = true;
                }
            }

            // Fill is hp/temp_hp, e.g. 250 of 1000 gives 0.25; the UI only updates while hp is
            // above zero.
            ui.Mode4HPImage.fillAmount = hp * 1 / temp_hp;
            ui.Mode4HP.text = "Hostage HP: " + hp;
        }
    }

    void ApplyDamage(float damage)
    {
        if (hp > 0)
        {
            hp -= damage;

            if (hp <= 0)
            {
                Camera.main.GetComponent<ZombieSpawn>().Finish(false);
            }
        }
    }

    void HealthArrow()
    {
        // Mathf.Lerp(1, 0, 1 - r) equals r clamped to 0..1, so the bar shrinks with hp and stays
        // at 0 once hp is negative; the colour goes from green to red by the same amount.
        HealthSize.transform.localScale = new Vector3(HealthSize.transform.localScale.x, Mathf.Lerp(1, 0, 1 - hp / temp_hp), HealthSize.transform.localScale.z);
        health.color = Color.Lerp(new Color(0.2509804f, 1, 0, 1), new Color(1, 0, 0, 1), 1 - hp / temp_hp);
    }
}
