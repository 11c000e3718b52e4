/*
 * Runs the player in a top-down 2D shooter. Start loads health, armor, speed, equipped slots and
 * reserve ammo from PlayerPrefs, and it must run first because it caches the UI, joystick and
 * ZombieSpawn references. Update then calls Fire and FixedUpdate calls Control while their flags
 * allow. Fire handles switching, Attak's raycast shots, grenades and reloads, all sharing the
 * per-slot arrays indexed by id_weapon_slot and the id_type_gun/id_gun pair decoded from a slot
 * code. ApplyDamage ends the round through ZombieSpawn.Finish, and trigger contacts handle pickups
 * in two spawner modes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    private UI_element UI_element_scr;
    private Transform myTransform;
    /// <summary>
    /// Cached in Start and pushed with AddForce in Control.
    /// </summary>
    private Rigidbody2D myRigidbogy;

    [Header("---------------------------------")]
    public bool mobile_contrlol; //setting - для мобильной сборки в true
    #region -----------Переменные и объекты------------------
    /// <summary>
    /// Nothing in this class sets these flags true; for each true flag, Fire spawns the grenade
    /// prefab with the same index and clears the flag, so one request gives one throw.
    /// </summary>
    [HideInInspector]
    public bool[] throw_grenade;

    /// <summary>
    /// Fire calls selectGun only while this is set and no reload runs; selectGun clears it only
    /// when more than one slot is usable, so otherwise it stays set.
    /// </summary>
    [HideInInspector]
    public bool select_gun;

    /// <summary>
    /// True from the moment an automatic reload starts until reload_end refills the clip; it blocks
    /// both shooting and switching.
    /// </summary>
    public bool _reload;

    /// <summary>
    /// Capped at 0 by ApplyDamage and at BaseHP by medkit pickups.
    /// </summary>
    [HideInInspector]
    public int player_HP;


    /// <summary>
    /// Index into the four per-slot arrays (ammo_clip, load_ammo_gun, slot_weapon and the rest).
    /// </summary>
    [HideInInspector]
    public int id_weapon_slot;
    /// <summary>
    /// Tens digit of the active slot code, used to index weapon; for example code 23 gives type 2,
    /// gun 3.
    /// </summary>
    [HideInInspector]
    public int id_type_gun;
    /// <summary>
    /// Units digit of the active slot code, used to index the per-gun arrays inside
    /// weapon[id_type_gun].
    /// </summary>
    [HideInInspector]
    public int id_gun;
    /// <summary>
    /// Starting slot picked in Start; selectGun wraps back to it after the last slot.
    /// </summary>
    public int temp_id_weapon_slot;
    /// <summary>
    /// Index into decalInst, chosen per ray hit from the hit collider's tag; if no tag matches, the
    /// previous value is reused.
    /// </summary>
    public int id_decal_inst;

    private float protection_player;     // индикатор брони игрока
    /// <summary>
    /// Seconds during which Control turns the body toward the fire stick instead of the move
    /// direction; set to 3 on fire input and 5 on a shot, counted down in Control.
    /// </summary>
    private float timer_temp_attak;
    /// <summary>
    /// 0 right after a shot, rising to 1 at 5 per second, so the sparks fade from opaque to
    /// transparent in about 0.2 seconds.
    /// </summary>
    private float timer_weapon_sparks;
    /// <summary>
    /// Cooldown in seconds before the next shot; Attak sets it and Fire counts it down to 0.
    /// </summary>
    private float temp_fire_rate;
    private float h;
    private float v;
    private float h_rot;
    private float v_rot;

    /// <summary>
    /// When this holds 1, zombie hits get 25 percent more damage before it is split among rays.
    /// </summary>
    private int percent_25_damage;

    private AudioSource clip_source;

    /// <summary>
    /// Both colors are white; the no-fire one has alpha 0, so lerping between them only fades the
    /// sparks.
    /// </summary>
    private Color color_sparks_fire;
    private Color color_sparks_no_fire;

    private VirtualJoystick joystick_move;
    private VirtualJoystick joystick_fire;

    //префабы и объекты со сцены
    public LayerMask shoot_layerMask;
    /// <summary>
    /// Two sources are used in turn, so a new shot can play while the previous sound is still
    /// going.
    /// </summary>
    public AudioSource[] Audio_sourse_weapon;
    public GameObject[] grenade;                    // гранаты
    public GameObject[] decalInst;
    public SpriteRenderer weapon_sparks;                   // искирки оружия
    public SpriteRenderer body_texture;
    public Sprite death_texture;
    public GameObject point_spawn_ray_gun;
    public GameObject flesh_fire;

    [Header("Индикатор фонарика")]
    public bool isFlashLight;
    public GameObject flashLight;

    public GameObject lineRenderer;
    [Header("Настройка оружия. --!!!смотреть подсказку!!!--")]
    [Tooltip("Element 0 - пистолеты \nElement 1 - автоматы \nElement 2 - дробовики \nElement 3 - пулеметы")]
    public system_weapon[] weapon = new system_weapon[4];

    public float force_throw_grenades = 300f;     //сила броска гранаты
    public float speedRotation = 15f;             // Скорость поворота (для плавности).
    /// <summary>
    /// Replaced in Start by the stored move speed.
    /// </summary>
    float speedMove = 500f;              // Скорость передвижения.

    public int[] upgrades_weapon_parameter = new int[4];           // clip upgrade level of each slot
    public int[] ammo_clip = new int[4];                        // количество патронов в магазине
    public int[] temp_ammo_clip_max = new int[4];               // кол-во патронов в магазине
    public int[] load_ammo_gun = new int[4];                     // кол-во патронов в сумке
    /// <summary>
    /// Each entry is a code equal to type*10 + gun; Start reads them from the "slot_" keys.
    /// </summary>
    public int[] slot_weapon = new int[4];                  // оружия доступные сейчас

    /// <summary>
    /// Cleared by FinishPanel to stop Control; canFire likewise stops Fire.
    /// </summary>
    bool canControl = true;       // управление доступно
    bool canFire = true;                // огонь
    private GameObject camera_obj;
    #endregion
    /// <summary>
    /// Loads saved stats, decodes the equipped slots, sets the weapon tables and upgraded clip
    /// sizes, then fills each magazine from its reserve.
    /// </summary>
    void Start()
    {
        #region присвоение значений
        // PlayerPrefs.GetInt and GetFloat return 0 for keys that were never saved.
        player_HP = PlayerPrefs.GetInt("hp_player");
        protection_player = PlayerPrefs.GetFloat("protection_player");
        speedMove = PlayerPrefs.GetInt("move_speed_player");

        // Starting HP becomes the medkit healing cap.
        BaseHP = player_HP;

        percent_25_damage = PlayerPrefs.GetInt("percent_25_damage");

        for (int q = 0; q < slot_weapon.Length; q++)
        {
            slot_weapon[q] = PlayerPrefs.GetInt("slot_" + q);
            // Only while slot 0 holds code 99 and no start slot is chosen yet, the first slot with
            // a different code becomes the start; e.g. codes {99, 99, 12, 30} give start slot 2,
            // otherwise it stays 0.
            if (slot_weapon[0] == 99 && temp_id_weapon_slot == 0 && slot_weapon[q] != 99)
                temp_id_weapon_slot = q;
            id_type_gun = slot_weapon[q] / 10;
            id_gun = slot_weapon[q] % 10;
            load_ammo_gun[q] = PlayerPrefs.GetInt("ammo_weapon_" + id_type_gun + "_" + id_gun);
        }

        // Both arrays are reallocated here, dropping any inspector values.
        throw_grenade = new bool[4];
        temp_ammo_clip_max = new int[4];

        id_weapon_slot = temp_id_weapon_slot;


        id_type_gun = slot_weapon[id_weapon_slot] / 10;
        id_gun = slot_weapon[id_weapon_slot] % 10;

        myTransform = transform;
        myRigidbogy = GetComponent<Rigidbody2D>();

        clip_source = GetComponent<AudioSource>();

        body_texture.GetComponent<SpriteRenderer>().sprite = weapon[id_type_gun].sprite_gun[0];

        // Camera.main must carry a UI_element; the same object supplies both joysticks and the
        // ZombieSpawn.
        camera_obj = Camera.main.GetComponent<UI_element>().gameObject;
        UI_element_scr = camera_obj.GetComponent<UI_element>();

        joystick_move = camera_obj.GetComponent<UI_element>().move;
        joystick_fire = camera_obj.GetComponent<UI_element>().fire;
        zs = UI_element_scr.GetComponent<ZombieSpawn>();

        weapon_sparks.color = color_sparks_no_fire;
        weapon_sparks.sprite = weapon[id_type_gun].sprite_sparks[0];
        UI_element_scr.image_icon_weapon.sprite = weapon[id_type_gun].sprite_weapon[id_gun];
        weapon_sparks.transform.position = weapon[id_type_gun].points_shot[0].transform.position;

        color_sparks_fire = Color.white;
        color_sparks_no_fire = Color.white;
        color_sparks_no_fire.a = 0;

        #region установка урона, патронов в магазине

        //                                             пистолеты                      ///        автоматы                             ///     дробовики                             /// пулеметы 
        weapon[0].ammo_clip_max = new int[] { 17, 7, 6, 15, 9, 8, 18, 16 };             // длина магазина
        // These tables replace any inspector values and are indexed by id_gun, so a gun digit
        // beyond a row's length throws.
        weapon[0].damage = new float[] { 70, 140, 200, 180, 320, 950, 220, 70 };        // урон
        weapon[1].ammo_clip_max = new int[] { 30, 40, 30, 31, 32, 35, 35, 32, 35 };     // длина магазина
        weapon[1].damage = new float[] { 150, 90, 110, 131, 180, 300, 375, 300, 440 };  // урон
        weapon[2].ammo_clip_max = new int[] { 4, 6, 2, 8, 16, 8 };                      // длина магазина
        weapon[2].damage = new float[] { 1100, 1300, 1600, 1100, 1200, 8000 };          // урон
        weapon[3].ammo_clip_max = new int[] { 50, 200, 100, 200, 500 };                 // длина магазина
        weapon[3].damage = new float[] { 320, 350, 400, 500, 500 };                     // урон
        #endregion

        // Computes each slot's effective clip size from the clip upgrade level read at key suffix
        // 3.
        for (int i = 0; i < 4; i++)
        {
            slot_weapon[i] = PlayerPrefs.GetInt("slot_" + i);
            id_type_gun = slot_weapon[i] / 10;
            id_gun = slot_weapon[i] % 10;
            if (id_type_gun != 9)
            {
                upgrades_weapon_parameter[i] = PlayerPrefs.GetInt("upgrades_weapon_" + id_type_gun + "_" + id_gun + "_" + 3);
                temp_ammo_clip_max[i] = weapon[id_type_gun].ammo_clip_max[id_gun];
                // Integer division: base 30 gives 30/10 = 3 > 1, so upgrade level 2 makes 30 + 2*3
                // = 36; base 17 gives 17/10 = 1, so the clip grows by 1 per level.
                if (temp_ammo_clip_max[i] / 10 > 1)
                    temp_ammo_clip_max[i] = temp_ammo_clip_max[i] + upgrades_weapon_parameter[i] * (temp_ammo_clip_max[i] / 10);
                else
                    temp_ammo_clip_max[i] = temp_ammo_clip_max[i] + upgrades_weapon_parameter[i];
            }
            // Codes with tens digit 9 (such as 99) get no weapon sprite; their slot icon is made
            // fully transparent instead.
            if (id_type_gun != 9)
                UI_element_scr.image_weapon_icon[i].sprite = weapon[id_type_gun].sprite_weapon[id_gun];
            else
            {
                Color color_tmp_tst = Color.white;
                color_tmp_tst.a = 0;
                UI_element_scr.image_weapon_icon[i].color = color_tmp_tst;
            }
            UI_element_scr.price_ammo[i] = PlayerPrefs.GetInt("price_ammo_" + id_type_gun);
        }

        timer_weapon_sparks = 1;
        temp_fire_rate = 0;
        id_weapon_slot = temp_id_weapon_slot;

        select_gun = false;
        _reload = false;

        // Fills every magazine from the reserve. With reserve 50 and clip 36 on type 1, the clip
        // gets 36 and the reserve 14; a type 0 reserve is never reduced here.
        for (int i = 0; i < slot_weapon.Length; i++)
        {
            int id_type_gun_temp = slot_weapon[i] / 10;
            int id_gun_temp = slot_weapon[i] % 10;

            if (id_gun_temp != 9)
            {
                if (load_ammo_gun[i] >= temp_ammo_clip_max[i])
                {
                    if (id_type_gun_temp > 0)
                        load_ammo_gun[i] = load_ammo_gun[i] - temp_ammo_clip_max[i];
                    ammo_clip[i] = temp_ammo_clip_max[i];

                }
                else
                {
                    // A short reserve goes wholly into the clip; for types above 0 the saved
                    // reserve is zeroed too.
                    ammo_clip[i] = load_ammo_gun[i];
                    if (id_type_gun_temp > 0)
                    {
                        PlayerPrefs.SetInt("ammo_weapon_" + id_type_gun_temp + "_" + id_gun_temp, 0);
                        load_ammo_gun[i] = 0;
                    }
                }
            }
        }
        #endregion
        // The loops above overwrote id_type_gun and id_gun, so the active slot is decoded again.
        id_type_gun = slot_weapon[id_weapon_slot] / 10;
        id_gun = slot_weapon[id_weapon_slot] % 10;
    }
    #region Damage
    /// <summary>
    /// Makes sure Finish(false) is called only once, even if damage keeps coming at 0 HP.
    /// </summary>
    bool isDeath = false;

    public int BaseHP;
    /// <summary>
    /// Copied to the finish panel; Exp and Money grow on jerrycan pickups.
    /// </summary>
    public int Kills, Exp, Money;

    ZombieSpawn zs;

    /// <summary>
    /// Armor is a percentage cut: damage 50 with protection 20 gives (int)(50 - 20/100*50) = 40
    /// taken; protection 100 takes nothing.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (player_HP > 0)
        {
            player_HP = player_HP - (int)(damage - protection_player / 100 * damage);
            player_HP = player_HP < 0 ? 0 : player_HP;

        }
        // Checked outside the HP guard so death is still handled when HP was already 0.
        if (player_HP <= 0)
        {
            if (!isDeath)
            {
                zs.Finish(false);
                isDeath = true;
            }
        }
    }

    /// <summary>
    /// Stops both input loops, passes the round's totals to the UI and swaps the gameplay panel for
    /// the finish panel.
    /// </summary>
    public void FinishPanel()
    {
        canFire = false;
        canControl = false;
        UI_element_scr.p_kills = Kills;
        UI_element_scr.p_exp = Exp;
        UI_element_scr.p_money = Money;
        UI_element_scr.GamePlayPanel.SetActive(false);
        UI_element_scr.FinishPanel.SetActive(true);
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        if (canFire)
            Fire();
    }

    /// <summary>
    /// Control applies physics forces, so it runs on the physics step; Time.deltaTime there gives
    /// the fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (canControl)
            Control();
    }

    /// <summary>
    /// Order per frame: switching, shooting, grenades, then reload or cooldown and spark fade, then
    /// the flashlight.
    /// </summary>
    void Fire()
    {
        #region// переключение оружия
        if (select_gun && !_reload)
            selectGun();
        #endregion
        #region------------огонь и управления оружием----- 
        // Any deflection of the fire stick starts the 3-second aim window, but a shot is fired
        // only when fire_ok is also true.
        if (!_reload && ammo_clip[id_weapon_slot] > 0 && temp_fire_rate <= 0 && (Mathf.Abs(joystick_fire.HorizontalFire()) > 0 || Mathf.Abs(joystick_fire.VerticalFire()) > 0))
        {
            timer_temp_attak = 3;
            if (joystick_fire.fire_ok)
            {
                timer_weapon_sparks = 0;
                Attak();
            }
        }
        #endregion

        #region // граната
        if (throw_grenade[0])
        {
            GameObject new_grenade = Instantiate(grenade[0], myTransform.position, myTransform.rotation) as GameObject;
            // The grenade ignores the player's collider so it does not hit the thrower on spawn.
            Physics2D.IgnoreCollision(myTransform.GetComponent<Collider2D>(), new_grenade.GetComponent<Collider2D>());
            // The force is along the player's local up, the way the body faces.
            new_grenade.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * force_throw_grenades);

            throw_grenade[0] = false;
        }
        if (throw_grenade[1])
        {
            GameObject new_grenade = Instantiate(grenade[1], myTransform.position, myTransform.rotation) as GameObject;
            Physics2D.IgnoreCollision(myTransform.GetComponent<Collider2D>(), new_grenade.GetComponent<Collider2D>());
            new_grenade.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * force_throw_grenades);

            throw_grenade[1] = false;
        }
        // This grenade gets no force, so it stays where the player stood.
        if (throw_grenade[2])
        {
            GameObject new_grenade = Instantiate(grenade[2], myTransform.position, myTransform.rotation) as GameObject;
            Physics2D.IgnoreCollision(myTransform.GetComponent<Collider2D>(), new_grenade.GetComponent<Collider2D>());

            throw_grenade[2] = false;
        }
        if (throw_grenade[3])
        {
            GameObject new_grenade = Instantiate(grenade[3], myTransform.position, myTransform.rotation) as GameObject;
            Physics2D.IgnoreCollision(myTransform.GetComponent<Collider2D>(), new_grenade.GetComponent<Collider2D>());
            // Uses a fixed force of 200 instead of force_throw_grenades.
            new_grenade.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * 200);

            throw_grenade[3] = false;
        }
        #endregion
        #region --перезарядка и переюзинг времени готовподдоста выстрела и огня--
        // An empty clip reloads on its own once the cooldown is over and the reserve has ammo; on
        // that frame the cooldown and sparks are not updated.
        if (ammo_clip[id_weapon_slot] <= 0 & !_reload && temp_fire_rate <= 0 && load_ammo_gun[id_weapon_slot] > 0)
        {
            _reload = true;
            reload();
        }
        else
        {
            // The ternary's assignment inside steps the spark timer up until it reaches 1; the
            // cooldown below stops at 0.
            timer_weapon_sparks = timer_weapon_sparks < 1 ? timer_weapon_sparks += Time.deltaTime * 5 : 1;
            weapon_sparks.color = Color.Lerp(color_sparks_fire, color_sparks_no_fire, timer_weapon_sparks);

            temp_fire_rate = temp_fire_rate > 0 ? temp_fire_rate -= Time.deltaTime : 0;
        }
        #endregion
        // Applied every frame so toggling isFlashLight shows at once.
        flashLight.SetActive((isFlashLight) ? true : false);
    }

    void Control()
    {
        #region--------------- Управления телом------------------

        // Mobile builds read the move joystick; others read the Horizontal/Vertical input axes.
        if (mobile_contrlol)
        {
            h = joystick_move.HorizontalMove();
            v = joystick_move.VerticalMove();
        }
        else
        {
            h = Input.GetAxis("Horizontal");
            v = Input.GetAxis("Vertical");
        }

        Vector2 direction = new Vector2(h, v);
        // Force grows with speedMove and the step length, so diagonal input pushes harder than one
        // axis.
        myRigidbogy.AddForce(direction * Time.deltaTime * speedMove);

        // Outside the aim window the body turns toward its movement.
        if (timer_temp_attak <= 0)
        {
            if (direction != Vector2.zero)
            {
                //Поворачиваем по направлению нашего движения.
                var targetRotation = Quaternion.LookRotation(-direction, Vector3.forward);
                // LookRotation(-dir, forward) gives a 2D facing around z; with speedRotation 15
                // and a 0.02 step the lerp covers 30 percent of the remaining angle per step.
                var slerpRotation = Quaternion.Lerp(myTransform.transform.rotation, targetRotation, speedRotation * Time.deltaTime);

                GetComponent<Rigidbody2D>().MoveRotation(slerpRotation.eulerAngles.z);
            }
        }
        else
        {
            // While aiming, the body turns toward the fire stick; the timer counts down only in
            // this branch.
            h_rot = joystick_fire.HorizontalFire();
            v_rot = joystick_fire.VerticalFire();

            Vector2 direction_rot = new Vector2(h_rot, v_rot);
            if (direction_rot != Vector2.zero)
            {
                var targetRotation = Quaternion.LookRotation(-direction_rot, Vector3.forward);
                var slerpRotation = Quaternion.Lerp(myTransform.transform.rotation, targetRotation, speedRotation * Time.deltaTime);

                GetComponent<Rigidbody2D>().MoveRotation(slerpRotation.eulerAngles.z);
            }

            timer_temp_attak = timer_temp_attak > 0 ? timer_temp_attak -= Time.deltaTime : 0;
        }
        #endregion
    }
    #region СМЕНИТЬ УРОВЕНЬ ОРУЖИЯ
    /// <summary>
    /// Counts slots whose code is not 99 and switches only when at least two remain. From the
    /// current slot it steps forward, skipping up to two 99 slots in a row, and wraps to
    /// temp_id_weapon_slot past the end; with codes {10, 99, 99, 31}, slot 0 goes to 3 and slot 3
    /// goes back to the start slot.
    /// </summary>
    void selectGun()
    {
        int temp_slot_weapon = slot_weapon.Length;
        foreach (int i in slot_weapon)
            if (i == 99)
                temp_slot_weapon = temp_slot_weapon - 1;
        if (temp_slot_weapon > 1)
        {
            id_weapon_slot = id_weapon_slot + 1;
            if (id_weapon_slot == slot_weapon.Length)
                id_weapon_slot = temp_id_weapon_slot;
            else
                if (slot_weapon[id_weapon_slot] == 99)
            {
                id_weapon_slot = id_weapon_slot + 1;
                if (id_weapon_slot == slot_weapon.Length)
                    id_weapon_slot = temp_id_weapon_slot;
                else
                    if (slot_weapon[id_weapon_slot] == 99)
                {
                    id_weapon_slot = id_weapon_slot + 1;
                    if (id_weapon_slot == slot_weapon.Length)
                        id_weapon_slot = temp_id_weapon_slot;
                    Debug.Log("asd" + id_weapon_slot);
                }

            }

            id_type_gun = slot_weapon[id_weapon_slot] / 10;
            id_gun = slot_weapon[id_weapon_slot] % 10;

            // Type 9 codes leave the current sprites unchanged.
            if (id_type_gun != 9)
            {
                UI_element_scr.image_icon_weapon.sprite = weapon[id_type_gun].sprite_weapon[id_gun];
                body_texture.sprite = weapon[id_type_gun].sprite_gun[0];
                weapon_sparks.sprite = weapon[id_type_gun].sprite_sparks[0];
                weapon_sparks.transform.position = weapon[id_type_gun].points_shot[0].transform.position;
            }

            select_gun = false;
        }

    }
    #endregion
    #region ПЕРЕЗАРЯДКА + подстчет патронов
    /// <summary>
    /// Plays the gun's reload sound; the clip refill happens in reload_end after the delay.
    /// </summary>
    void reload()
    {
        clip_source.clip = weapon[id_type_gun].sound_gun_reload[id_gun];
        clip_source.Play();

        StartCoroutine(reload_end());
    }
    IEnumerator reload_end()
    {
        // Each level of the weapon's upgrade 2 cuts reload time by 4 percent. Worked example: a 2
        // second reload at level 5 takes 2 - 2*20/100 = 1.6 seconds.
        yield return new WaitForSeconds(weapon[id_type_gun].time_reload[id_gun] - (weapon[id_type_gun].time_reload[id_gun] * (PlayerPrefs.GetInt("upgrades_weapon_" + id_type_gun + "_" + id_gun + "_" + 2) * 4) / 100));
        // Same refill rule as Start, but for types above 0 the reduced reserve is also saved under
        // the gun's key.
        if (load_ammo_gun[id_weapon_slot] >= temp_ammo_clip_max[id_weapon_slot])
        {
            if (id_type_gun > 0)
            {
                load_ammo_gun[id_weapon_slot] = load_ammo_gun[id_weapon_slot] - temp_ammo_clip_max[id_weapon_slot];
                PlayerPrefs.SetInt("ammo_weapon_" + id_type_gun + "_" + id_gun, load_ammo_gun[id_weapon_slot]);
            }

            ammo_clip[id_weapon_slot] = temp_ammo_clip_max[id_weapon_slot];
        }
        else
        {
            ammo_clip[id_weapon_slot] = load_ammo_gun[id_weapon_slot];
            if (id_type_gun > 0)
                PlayerPrefs.SetInt("ammo_weapon_" + id_type_gun + "_" + id_gun, 0);
        }
        // The reserve is read back from PlayerPrefs; for type 0, whose key is not written here, it
        // returns to the stored value.
        load_ammo_gun[id_weapon_slot] = PlayerPrefs.GetInt("ammo_weapon_" + id_type_gun + "_" + id_gun);
        // Clearing the flag last lets Fire shoot and switch again only after the clip is full.
        _reload = false;
    }
    #endregion
    /// <summary>
    /// Writes each slot's reserve plus loaded rounds back to the gun's key, e.g. reserve 14 and
    /// clip 20 saves 34; slot codes are re-read from PlayerPrefs and type 0 is skipped.
    /// </summary>
    public void save_ammo()
    {
        for (int i = 0; i < 4; i++)
        {
            int slot_code = PlayerPrefs.GetInt("slot_" + i);
            int id_type_gun1 = slot_code / 10;
            int id_gun1 = slot_code % 10;
            if (id_type_gun1 != 0) PlayerPrefs.SetInt("ammo_weapon_" + id_type_gun1 + "_" + id_gun1, load_ammo_gun[i] + ammo_clip[i]);
        }
    }
    #region ---------выстрела--------
    /// <summary>
    /// Fires one shot: it uses one round, sets the cooldown, plays flash and sound, then casts one
    /// ray per pellet.
    /// </summary>
    void Attak()
    {
        // Five seconds of aiming after each shot keeps the body facing the fire direction.
        timer_temp_attak = 5;
        weapon_sparks.color = color_sparks_fire;
        ammo_clip[id_weapon_slot]--;


        // Each level of the weapon's upgrade 1 cuts the fire interval by 4 percent, in the same way
        // reload time is reduced.
        temp_fire_rate = weapon[id_type_gun].fire_rate[id_gun] - (weapon[id_type_gun].fire_rate[id_gun] * (PlayerPrefs.GetInt("upgrades_weapon_" + id_type_gun + "_" + id_gun + "_" + 1) * 4) / 100);
        StartCoroutine(SparksFire());
        Audio_sourse_weapon[0].clip = weapon[id_type_gun].sound_gun_fire[id_gun];
        Audio_sourse_weapon[1].clip = weapon[id_type_gun].sound_gun_fire[id_gun];
        // If the first source is still playing, the second plays the shot so the first is not cut
        // off.
        if (Audio_sourse_weapon[0].isPlaying)        
            Audio_sourse_weapon[1].Play();
        else
            Audio_sourse_weapon[0].Play();
        
        

        #region Луч(полет пули)
        // ray_weapon sets how many rays one shot casts.
        for (int i = 0; i < (weapon[id_type_gun].ray_weapon[id_gun]); i++)
        {

            // Spread: a random x offset within ±TEMP_in is added to local up before turning it
            // into world space, e.g. TEMP_in 0.1 bends each ray by up to 0.1 sideways.
            float temp_size_diff_y_x = Random.Range(-weapon[id_type_gun].TEMP_in[id_gun], weapon[id_type_gun].TEMP_in[id_gun]);

            // Rays start at point_spawn_ray_gun, reach up to 10000 units and hit only layers in
            // shoot_layerMask.
            RaycastHit2D new_shoot = Physics2D.Raycast(point_spawn_ray_gun.transform.position, myTransform.transform.TransformDirection(Vector2.up + new Vector2(temp_size_diff_y_x, 0)), 10000, shoot_layerMask);
            if (new_shoot.collider != null)
            {
                #region // Установка декалей

                if (new_shoot.collider.tag == "wall")
                    id_decal_inst = 0;
                if (new_shoot.collider.tag == "metal")
                    id_decal_inst = 1;
                if (new_shoot.collider.tag == "wood")
                    id_decal_inst = 2;
                if (new_shoot.collider.tag == "zombie")
                {
                    // Damage is random between damage*(0.5 + 0.1*level) and full damage using
                    // upgrade suffix 0; damage 150 at level 2 rolls 105 to 150.
                    int damage_temp = (int)Random.Range(weapon[id_type_gun].damage[id_gun] * (0.5f + PlayerPrefs.GetInt("upgrades_weapon_" + id_type_gun + "_" + id_gun + "_" + 0) * 0.1f), weapon[id_type_gun].damage[id_gun]);
                    if (percent_25_damage == 1)
                        damage_temp = damage_temp + (int)(damage_temp * 0.25f);

                    // Split evenly among rays with integer division, so 120 over 3 rays deals 40
                    // per ray.
                    damage_temp = damage_temp / weapon[id_type_gun].ray_weapon[id_gun];
                    new_shoot.collider.SendMessage("ApplyDamage", damage_temp);
                    id_decal_inst = 3;
                }
                // Breakable objects get the full, unsplit damage, and their material value picks
                // the decal.
                if ((new_shoot.collider.tag == "broken_object" || new_shoot.collider.tag == "window") && new_shoot.collider.GetComponent<Broken_Object>())
                {
                    Broken_Object BOP = new_shoot.collider.GetComponent<Broken_Object>();
                    new_shoot.collider.SendMessage("ApplyDamage", weapon[id_type_gun].damage[id_gun]);
                    id_decal_inst = (int)BOP.cur_Material;
                }

                #endregion
                // Декаль
                GameObject decalInstObj = Instantiate(decalInst[id_decal_inst], new_shoot.point, Quaternion.identity) as GameObject;
                // The decal faces from the player toward the hit collider's center, flattened to z
                // = 0.
                var rotat = Quaternion.LookRotation(new Vector3(new_shoot.collider.transform.position.x, new_shoot.collider.transform.position.y, 0) - myTransform.transform.position);
                decalInstObj.transform.rotation = rotat;
                decalInstObj.transform.parent = null;

                // A tracer line runs from the first shot point to the hit point and is destroyed
                // after 0.05 seconds.
                GameObject dublicat = Instantiate(lineRenderer.gameObject, new_shoot.transform.position, Quaternion.identity) as GameObject;
                dublicat.GetComponent<LineRenderer>().SetPosition(0, weapon[id_type_gun].points_shot[0].transform.position);	// стартовая точка
                dublicat.GetComponent<LineRenderer>().SetPosition(1, new_shoot.point);		// конечная точка

                Destroy(dublicat, 0.05f);
            }
        }
        #endregion
    }
    #endregion
    //огонь из оружия при выстреле
    IEnumerator SparksFire()
    {
        // The muzzle flash stays on for the cooldown Attak has just set, read when the coroutine
        // starts.
        flesh_fire.SetActive(true);
        yield return new WaitForSeconds(temp_fire_rate);
        flesh_fire.SetActive(false);
    }
    /// <summary>
    /// Editor context-menu helper: sizes each name_weapon array to the sprite count and fills it
    /// with the sprite names.
    /// </summary>
    [ContextMenu("Добавить имена оружий")]
    void AddName()
    {
        foreach (system_weapon j in weapon)
            j.name_weapon = new string[j.sprite_weapon.Length];

        for (int i = 0; i < weapon.Length; i++)
            for (int j = 0; j < weapon[i].sprite_weapon.Length; j++)
                weapon[i].name_weapon[j] = weapon[i].sprite_weapon[j].name;
    }

    /// <summary>
    /// Handles pickups tagged Mode_objects, but only in the LowHP and Kanistru spawner modes.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (zs.zombieModes == ZombieSpawn.ZombieModes.LowHP && col.GetComponent<Collider2D>().tag == "Mode_objects")
        {
            #region Mode_1 - Медицинка
            for (int d = 0; d < zs.Mode2Medicines.Length; d++)
            {
                // The pickup is found by matching the collider's SpriteRenderer against the mode's
                // list.
                if (col.GetComponent<SpriteRenderer>() == zs.Mode2Medicines[d])
                {
                    // The medkit heals a percentage of BaseHP, capped at BaseHP. Worked example:
                    // with BaseHP 100, 60 HP and value 30, the player heals to 90.
                    player_HP = Mathf.RoundToInt(player_HP < BaseHP - (zs.Mode2MedicineValue / 100f) * BaseHP ? player_HP + ((zs.Mode2MedicineValue / 100f) * BaseHP) : BaseHP);
                    // Hides the taken medkit and shows the next one in turn; with 3 medkits and
                    // counter 3 it shows index 0 and the counter resets to 1.
                    zs.Mode2Medicines[d].gameObject.SetActive(false);
                    zs.Mode2Medicines[zs.Mode2CountTemp == zs.Mode2Medicines.Length ? 0 : zs.Mode2CountTemp].gameObject.SetActive(true);
                    zs.Mode2CountTemp = zs.Mode2CountTemp < zs.Mode2Medicines.Length ? zs.Mode2CountTemp + 1 : 1;
                }
            }
            #endregion
        }
        if (zs.zombieModes == ZombieSpawn.ZombieModes.Kanistru && col.GetComponent<Collider2D>().tag == "Mode_objects")
        {
            #region MODE_3
            for (int d = 0; d < zs.Mode3Kanistru.Length; d++)
                if (col.GetComponent<SpriteRenderer>() == zs.Mode3Kanistru[d])
                {
                    // Picking up a can hides it, advances the next-can index with wrap to 0,
                    // counts it, adds Exp and Money, and shows the carry indicator.
                    zs.Mode3Kanistru[d].gameObject.SetActive(false);
                    zs.Mode3CountTemp = zs.Mode3CountTemp + 1 == zs.Mode3Kanistru.Length ? 0 : zs.Mode3CountTemp + 1;
                    zs.Mode3CountCurrent++;
                    Exp += zs.Mode3Exp;
                    Money += zs.Mode3Money;
                    UI_element_scr.Kanistra.SetActive(true);

                }
            // Reaching the vehicle with a can pays out the mode's money and experience into the
            // saved totals.
            if (col.gameObject.name == "Dynamic_moto" || col.gameObject.name == "Dynamic_car")
            {

                // Each vehicle contact shows the can at the current next index.
                zs.Mode3Kanistru[zs.Mode3CountTemp].gameObject.SetActive(true);
                // With Mode3Count 5 and 2 cans collected this reads "Take 3" and "Car filling -
                // 40%".
                UI_element_scr.Mode3Task1.text = "Take " + (zs.Mode3Count - zs.Mode3CountCurrent) + " jerrycans and fil a car";
                UI_element_scr.Mode3Result.text = "Car filling - " + (int)(((float)zs.Mode3CountCurrent / (float)zs.Mode3Count) * 100) + "%";
                // Saved totals rise only while the carry indicator is on, then it is cleared, so
                // cans taken between two vehicle visits pay in once.
                if (UI_element_scr.Kanistra.activeSelf)
                {
                    PlayerPrefs.SetInt("player_cr", PlayerPrefs.GetInt("player_cr") + zs.Mode3Money);
                    PlayerPrefs.SetInt("player_expirians", PlayerPrefs.GetInt("player_expirians") + zs.Mode3Exp);
                }
                UI_element_scr.Kanistra.SetActive(false);
                // The round is won when the collected count equals the required count.
                if (zs.Mode3CountCurrent == zs.Mode3Count)
                    zs.Finish(true);
            }

            #endregion
        }
    }
}
