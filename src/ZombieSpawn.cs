//Для свободного доступа к переменным.
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the zombie mode. Every frame it runs the selected mission mode, and each mode calls
/// SpawnZombies once. It also shows wave and result messages and saves the win flag.
/// </summary>
public class ZombieSpawn : MonoBehaviour
{
    [Header("Звуки, спавны, коллайдеры")]
    //Звуки карты.
    public MapSounds mapSounds;
    /// <summary>
    /// Clips played by Message. A null clip plays nothing but still delays the text.
    /// </summary>
    [System.Serializable]
    public class MapSounds
    {
        public AudioClip StartRound;
        public AudioClip NewWave;
        public AudioClip LoseRound;
        public AudioClip FinishRound;
    }
    //Источник звука.
    AudioSource audioSourse;

    //-------------------------------Переменные-----------------------------------------
    //Таймер до начала и конца волны.
    float timer;
    //Текущая волна вверху экрана зомби-мода.
    int CurrentWave;
    [Header("Время спавнов")]
    //Времени до начала спавнов.
    public float TimeToStart = 5f;
    //Время спавнов зомби.
    public float TimerSpawn = 2f;
    [Header("Волны зомби")]
    //Генерировать зомби случайно из BaseZombieTypes.
    public bool UseRandomZombieTypes;
    //Волны зомби выбираемые в массиве zombieWavesStandart.
    public ZombieWaves[] zombieWavesStandart;
    /// <summary>
    /// zombieCount is used as a live counter: SpawnZombies decrements it during play.
    /// </summary>
    [System.Serializable]
    public class ZombieWaves
    {
        //Число зомби в бегущей волне.
        public int zombieCount;
        //Тип зомби в бегущей волне, если UseRandomZombieTypes = false.
        public GameObject[] ZombieTypes;
    }
    //Типы персонажей из которых происходит генерация случайным образом, если включена UseRandomZombieTypes = true.
    public GameObject[] BaseZombieTypes;
    //Массив с волнами зомби в котором указывается количество зомби в рандомной бегущей волне.
    public int[] zombieWavesRandom;
    //Окончание режима.
    bool isFinish;
    //Данные о режиме выбраном в меню миссий.
    public bool LoadModesFromMenu;
    //Выбор режима игры в зомби-моде выбираемый в меню миссий.
    public enum ZombieModes
    {
        /// <summary>
        /// The enum values are stored as integers under zMode, so reordering them changes which
        /// mode a saved menu choice loads.
        /// </summary>
        StandartMode, //Режим когда есть выборка оружия и выживать до смерти
        OneWeapon, //Одно оружие без поиска патронов до конца игры
        LowHP, //Здоровье убывает, поддерживается аптечками
        Kanistru, //Собрать канистры и заправить машину
        Chuvak, //Защита раненого заложника
        Perevod, //Защита заложников
        FatBoss, //Убить босса
        TimeSurvive, //Выживание в течение заданного времени
        Endless //Бесконечные волны
    }
    //Текущий режим.
    public ZombieModes zombieModes;
    //Персонаж игрока.
    public PlayerControl mainPlayer;
    //---------------Режим первый---------------
    //Класс оружия.
    public int weaponClass;
    //Оружие.
    public int weapon;
    //Классы оружия.
    public string[] WeaponClasses = new string[]{"pistols","mashine_guns","shotguns","mini_gun"};
    //Оружия.
    public string[] weapons;

    //---------------Режим второй - аптечки------
    //Родитель аптечек.
    public GameObject Mode2ParentMedicine;
    //Количество аптечек.
    public int Mode2Count;
    //Вид аптечки - если нету она останеться без изменений.
    public Sprite Mode2Icon;
    //Аптечки прописанные в текущей сцене.
    public SpriteRenderer[] Mode2Medicines;
    //Количество восстановленного хп с аптечки.
    public float Mode2MedicineValue;
    //Урон в HP персонажа взависимости от BaseHP.
    public float Mode2HPDamage;
    //Количество аптечек.
    public int Mode2CountTemp;
    //Таймер наносящий урона.
    float Mode2Timer;

    //---------------Режим третий - канистры----
    //Родитель канистр.
    public GameObject Mode3ParentKanistru;
    //Количество канистр в сцене.
    public int Mode3Count;
    //Temp число канистр.
    public int Mode3CountTemp;
    //Count для заправки машины.
    public int Mode3CountCurrent;
    //Вид канистры - если нету она останеться без изменений.
    public Sprite Mode3Icon;
    //Канистры из массива прописанные в текущей сцене.
    public SpriteRenderer[] Mode3Kanistru;
    //Опыт за зачищеную выживашку.
    public int Mode3Exp;
    //Деньги за зачищеную карту.
    public int Mode3Money;

    //---------------Режим четвёртый - раненый чувак---
    //Model заложника.
    public GameObject Mode4HostagePrefab;
    //Заложник заспавненый в зомби-моде.
    public GameObject Mode4Hostage;
    //Количество HP у заложника в процентах от BaseHP игрока.
    public float Mode4HP;

    //---------------Режим пятый - перевод через поляну---
    //Точки перевода заложников.
    public Transform Mode5A;
    public Transform Mode5B;
    //Модель заложника.
    public GameObject Mode5HostagePrefab;
    //Заспавненые заложники.
    public GameObject Mode5Hostage;
    //Общее количество заложников за карту.
    public int Mode5Vsego;
    //Количество заложников за раз.
    public int Mode5Nakarte;
    //Количество заспавненых заложников.
    public int Mode5CurrentSpawn;
    //Таймер на спавн заложников.
    public float Mode5Timer;
    //HP заложников.
    public float Mode5HostageHP;

    //---------------Режим шестой - жирный босс---
    //Компонент зомби-босса.
    zombie Mode6ZombieBoss;
    //Префаб босса.
    public GameObject Mode6Prefab;
    //Заспавненый босс.
    public GameObject Mode6FatBoss;
    //Количество HP у жирного босса.
    public float Mode6HP;
    //Проверка убит ли жирный босс.
    bool Mode6KilledBoss;

    //---------------Режим седьмой - выживаш---
    //Время выживаша.
    public float Mode7Time;
    //Проскочить первое задание.
    public bool Mode7FirstTask;

    //---------------Режим восьмой - безконечное убийство---
    //Количество зомби в каждой новой волне.
    public int Mode8Count;
    //Номер волны = zombieWavesRandom[Mode8ID - 1].
    int Mode8ID = 1;

    //--------------------------------------------------
    //Родитель спавнов зомби.
    public GameObject ParentSpawn;
    //Родитель коллайдеров дверей.
    public GameObject ParentDoorsColliders;
    //Список зомби под управлением.
    public List<GameObject> zombies;
    //Массив спавнов.
    GameObject[] ChildSpawns;
    //Коллайдеры дверей, сквозь которые проходят зомби.
    [HideInInspector]
    public Collider2D[] doorColls;
    //Максимальное количество зомби который может зареспавниться одновременно.
    public int MaxZombiesOnTheMap;
    //ID точки спавна.
    int PointID;
    //Текущий уровень игрока.
    int player_level;
    //Текущий уровень игрока.
    [HideInInspector]
    public int playerLevel;
    //Текущее количество зомби заспавнившихся на карте.
    [HideInInspector]
    public int CurrentZombiesCount;

    //UI
    public UI_element ui_element; //Весь UI игры.

    public bool start; //Все зомби-моды загружены.
    /// <summary>
    /// The order of the steps matters. Spawns and door colliders must be collected before the first
    /// Update, because SpawnZombies and FatBoss index ChildSpawns and doorColls. If
    /// ParentDoorsColliders is unset, doorColls keeps its serialized value.
    /// </summary>
    void Start()
    {
        //Весь UI игры.
        ui_element = GetComponent<UI_element>();
        //Узнать текущий уровень игрока.
        playerLevel = PlayerPrefs.GetInt("level_player");
        //Говорим с какой волны мы начали.
        Message("Wave # " + (CurrentWave + 1),2.7f,2f,mapSounds.StartRound);
        //Текущий уровень игрока.
        player_level = PlayerPrefs.GetInt("level_player");
        //Выборка спавнов в отдельный массив.
        ChildSpawns = new GameObject[ParentSpawn.transform.childCount];
        //Все спавны из родителя.
        for(int i = 0; i < ChildSpawns.Length; i++)
        {
            //Спавн из родителя.
            ChildSpawns[i] = ParentSpawn.transform.GetChild(i).gameObject;
        }
        //Если родитель дверных коллайдеров назначен через инспектор.
        if(ParentDoorsColliders)
        {
            //Получить все коллайдеры дверей.
            doorColls = ParentDoorsColliders.GetComponentsInChildren<Collider2D>();
        }
        //Загрузить данные из меню о настройках миссии.
        if(LoadModesFromMenu == true)
        {
            //Загрузить данные о режиме игры в зомби-моде.
            zombieModes = (ZombieModes)PlayerPrefs.GetInt("zMode");
        }

        //Проверить установлены ли параметры изменения количества зомби на спавнах и их максимального количества.
        MaxZombiesOnTheMap = (PlayerPrefs.GetInt("zChangeSpawn") == 1)?PlayerPrefs.GetInt("zMaxZombies"):MaxZombiesOnTheMap;
        //Если включено изменение спавнов.
        if (PlayerPrefs.GetInt("zChangeSpawn") == 1)
        {
            //Создать новый массив с кол-вом зомби в волнах.
            zombieWavesRandom = new int[PlayerPrefs.GetInt("zWaves")];
            //Для заполнения массива кол-вом зомби в волнах.
            for (int o = 0; o < zombieWavesRandom.Length; o++)
            {
                //Заполнить массив взависимости от данных установленых в меню.
                zombieWavesRandom[o] = PlayerPrefs.GetInt("zZombiesOnWaves" + o);
            }
        }
    }
    //Получение экспы с карты.
    public float MapExp
    {
        get
        {
            //Сумма опыта и число типов зомби по волнам.
            float[] Exp = new float[zombieWavesStandart.Length];
            // Counts the non-null zombie types per wave. It is the divisor for the average, so
            // null slots in ZombieTypes do not lower it.
            int[] ExpTypesCount = new int[zombieWavesStandart.Length];
            //Конечное число экспы.
            float AllExp = 0;

            //Если существует какие-нибудь волны.
            if(zombieWavesStandart.Length > 0) 
            {
                //Получить все волны.
                for(int m = 0; m < zombieWavesStandart.Length; m++) 
                {
                    //Если существует какие-нибудь типы зомби в волне.
                    if(zombieWavesStandart[m].ZombieTypes.Length > 0) 
                    {
                        //Проверить все зомби.
                        for(int k = 0; k < zombieWavesStandart[m].ZombieTypes.Length; k++) 
                        {
                            //Если определённый зомби занесён в массив.
                            if(zombieWavesStandart[m].ZombieTypes[k] != null) 
                            {
                                //Узнать сумму экспов всех зомби.
                                Exp[m] += zombieWavesStandart[m].ZombieTypes[k].GetComponent<zombie>().Exp;
                                //Узнать число типов для вычисления среднего.
                                ExpTypesCount[m]++;
                            }
                        }
                    }
                }
            }

            //Получить опыт со всех зомби.
            for(int i = 0; i < zombieWavesStandart.Length; i++) 
            {
                // Skips waves with no valid types, which avoids 0/0 producing NaN in the total.
                if (ExpTypesCount[i] > 0)
                {
                    // Expected experience for a wave is the average Exp of its types times its
                    // zombie count. Example: types worth 10 and 20 with zombieCount 6 give
                    // (30/2)*6 = 90.
                    AllExp += Exp[i] / ExpTypesCount[i] * zombieWavesStandart[i].zombieCount;
                }
            }
            return AllExp;
        }
    }
    //Получение денег с карты.
    public float MapMoney
    {
        get
        {
            //Сумма денег и число типов зомби по волнам.
            float[] Money = new float[zombieWavesStandart.Length];
            int[] MoneyTypesCount = new int[zombieWavesStandart.Length];
            //Конечное число денег.
            float AllMoney = 0;

            //Если существует какие-нибудь волны.
            if(zombieWavesStandart.Length > 0)
            {
                //Получить все волны.
                for(int m = 0; m < zombieWavesStandart.Length; m++) 
                {
                    //Если существует какие-нибудь типы зомби в волне.
                    if(zombieWavesStandart[m].ZombieTypes.Length > 0) 
                    {
                        //Проверить все зомби.
                        for(int k = 0; k < zombieWavesStandart[m].ZombieTypes.Length; k++) 
                        {
                            //Если определённый зомби занесён в массив.
                            if(zombieWavesStandart[m].ZombieTypes[k] != null)
                            {
                                //Узнать сумму денег всех зомби.
                                Money[m] += zombieWavesStandart[m].ZombieTypes[k].GetComponent<zombie>().Money;
                                //Узнать число типов для вычисления среднего.
                                MoneyTypesCount[m]++;
                            }
                        }
                    }
                }
            }

            //Получить деньги со всех зомби.
            for(int i = 0; i < zombieWavesStandart.Length; i++) 
            {
                if (MoneyTypesCount[i] > 0)
                {
                    // Same averaging as MapExp but for Money. Example: types worth 4 and 8 with
                    // zombieCount 5 give (12/2)*5 = 30.
                    AllMoney += Money[i] / MoneyTypesCount[i] * zombieWavesStandart[i].zombieCount;
                }
            }
            return AllMoney;
        }
    }
    /// <summary>
    /// All mode logic, including spawning, runs from this one per-frame call.
    /// </summary>
    void Update ()
    {
        //Обновление текущего режима игры.
        UpdateGameMode();
    }
    /// <summary>
    /// Spawns at most one zombie per TimerSpawn seconds and moves to the next wave only when the
    /// current wave has no zombies left to spawn and CurrentZombiesCount is back at 0. TimeToStart
    /// is counted from the level's load.
    /// </summary>
    public void SpawnZombies()
    {
        //Если начались спавны.
        if (Time.timeSinceLevelLoad > TimeToStart)
        {
            //Если не закончились волны.
            if (CurrentWave < (UseRandomZombieTypes ? zombieWavesRandom.Length : zombieWavesStandart.Length))
            {
                //Если кол-во зомби допустимое.
                if ((UseRandomZombieTypes?zombieWavesRandom[CurrentWave]:zombieWavesStandart[CurrentWave].zombieCount) > 0 && CurrentZombiesCount < MaxZombiesOnTheMap && timer < 0)
                {
                    //Выбор зомби для спавна.
                    GameObject zombie = (UseRandomZombieTypes)?BaseZombieTypes[Random.Range(0, BaseZombieTypes.Length)]:zombieWavesStandart[CurrentWave].ZombieTypes[Random.Range(0, zombieWavesStandart[CurrentWave].ZombieTypes.Length)];
                    //Если можно спавнить этого зомби.
                    if (zombie != null && zombie.GetComponent<zombie>().ApearenceLevel <= playerLevel)
                    {
                        //Создание зомби на случайном спавне.
                        GameObject spawnedZombie = Instantiate(zombie, ChildSpawns[Random.Range(0, ChildSpawns.Length)].transform.position, Quaternion.identity) as GameObject;
                        //Добавление GameObject в массив.
                        zombies.Add(spawnedZombie);
                        //Если есть коллайдеры дверей.
                        if (doorColls.Length != 0)
                        {
                            //Чтобы он проходил сквозь коллайдер.
                            foreach (Collider2D c in doorColls)
                            {
                                // Each spawned zombie ignores every door collider, so it can walk
                                // through doors. This needs a Collider2D on the zombie prefab.
                                Physics2D.IgnoreCollision(spawnedZombie.GetComponent<Collider2D>(), c, true);
                            }
                        }
                        //Теперь есть на одного зомби больше.
                        CurrentZombiesCount++;
                        //Следующий ID точки спавна.
                        PointID = PointID == ChildSpawns.Length - 1 ?0:PointID+1;
                        //Если спавнятся случайные зомби.
                        if(UseRandomZombieTypes)
                        {
                            //Отнять зомби из текущей волны.
                            zombieWavesRandom[CurrentWave]--;
                        }
                        else //Если спавнятся зомби по заданной волне.
                        {
                            //Отнять зомби из текущей волны.
                            zombieWavesStandart[CurrentWave].zombieCount--;
                        }
                    }
                    //Если ни один тип волны не может появиться, волна окончена.
                    else if (System.Array.TrueForAll(UseRandomZombieTypes ? BaseZombieTypes : zombieWavesStandart[CurrentWave].ZombieTypes, z => z == null || z.GetComponent<zombie>().ApearenceLevel > playerLevel))
                    {
                        if (UseRandomZombieTypes) zombieWavesRandom[CurrentWave] = 0; else zombieWavesStandart[CurrentWave].zombieCount = 0;
                    }
                    //Время спавна зомби.
                    timer = TimerSpawn;
                }
                //Если волна закончилась.
                else if ((UseRandomZombieTypes?zombieWavesRandom[CurrentWave]:zombieWavesStandart[CurrentWave].zombieCount) == 0 && CurrentZombiesCount == 0)
                {
                    //Если ещё есть в запасе волна зомби.
                    if (CurrentWave < (UseRandomZombieTypes?zombieWavesRandom.Length:zombieWavesStandart.Length) - 1)
                    {
                        //Добавить волну зомби.
                        CurrentWave++;
                        //Говорим какая волна сейчас.
                        Message("Wave # " + (CurrentWave + 1),2f,2f,mapSounds.NewWave);
                    }
                    else if(!isFinish) //Чтобы не вызывать Finish Panel по нескольку раз.
                    {
                        //Конец режима.
                        Finish(true);
                    }
                }
            }
        }
        //Уменьшение таймера на определённое значение в секунду.
        timer -= Time.deltaTime;
    }
    //Конец карты.
    public void Finish(bool win)
    {
        //Чтобы не вызывать Finish Panel по нескольку раз.
        if(isFinish) return;
        //Режим закончен.
        isFinish = true;
        //Вывод сообщения.
        Message(win?string.Empty:"Wasted",win?0:1.7f,999f,win?mapSounds.FinishRound:mapSounds.LoseRound);
        //Если мы выиграли.
        if(win)
        {
            //Определённый текст.
            ui_element.Mode3Result.text = "✓ Killed all zombies";
            //Цвет конечного текста.
            ui_element.Mode3Result.color = new Color(64f/255f,128f/255f,0,1);
            //Сохранение карты.
            PlayerPrefs.SetInt("Map" + PlayerPrefs.GetInt("map_ID") + PlayerPrefs.GetInt("zMode"),1);
            //Забрать деньги за карту.
            mainPlayer.Money += GetComponent<Collect_manager>().mapGold;
        }
        //Если мы проиграли.
        else
        {
            //отключить возможность сталкиваться с объектами.
            mainPlayer.GetComponent<CircleCollider2D>().enabled = false;
        }
        //Финиш панель в UI.
        ui_element.PlayerControl_scr.FinishPanel();
        // SendMessage reaches every component on the panel and on the UI object that has a
        // Finish_info method. The win flag is passed as its argument.
        ui_element.FinishPanel.gameObject.SendMessage("Finish_info",win);
        //Управление всем UI игры.
        ui_element.gameObject.SendMessage("Finish_info",win);
        //UI для режимов.
        foreach(GameObject G in ui_element.ModesUI)
        {
            //Выключить по одному UI от каждого режима.
            G.SetActive(false);
        }
    }
    //Сообщения на экран.
    public void Message(string message,float textDelay,float textDuration,AudioClip sound)
    {
        // WaveText is looked up on every call, so a UI_element must sit on this object, as Start
        // also assumes.
        StartCoroutine(TextMessageStart(GetComponent<UI_element>().WaveText, message, textDelay, textDuration,sound));
    }
    /// <summary>
    /// The sound starts at once and the text appears only after textDelay. All messages share one
    /// AudioSource, so a new message cuts off the clip of the previous one.
    /// </summary>
    IEnumerator TextMessageStart(Text field, string message, float textDelay, float textDuration,AudioClip sound)
    {
        //Некоторый звук.
        audioSourse = GetComponent<AudioSource>();
        audioSourse.clip = sound;
        audioSourse.Play();
        //Задержка перед показом сообщения.
        yield return new WaitForSeconds(textDelay);
        //Параметры сообщения message на экран.
        field.gameObject.SetActive(true);
        field.text = message;
        // Hiding runs in its own coroutine. An earlier message's hide can still switch off the
        // field while a later message is showing.
        StartCoroutine(TextMessageFinish(field, textDuration));
    }
    IEnumerator TextMessageFinish(Text field, float textDuration)
    {
        //Сообщение message скрывается через textDuration.
        yield return new WaitForSeconds(textDuration);
        field.gameObject.SetActive(false);
    }

    //Обновление режима в данной игре.
    void UpdateGameMode()
    {
        // Unlisted values do nothing, and zombies then never spawn.
        switch (zombieModes)
        {
            //Стандартный мод с выбором оружия и выживанием до смерти.
            case ZombieModes.StandartMode:
                //Стандартный мод с выбором оружия и выживанием до смерти.
                ModeStandart();
                break;
            //Одно оружие до победного.
            case ZombieModes.OneWeapon:
                //Мод без выбора оружия с заданным классом, оружием и магазинами.
                ModeOneWeapon(LoadModesFromMenu ? PlayerPrefs.GetInt("zMode1Class") : weaponClass, LoadModesFromMenu ? PlayerPrefs.GetInt("zMode1Weapon") : weapon, LoadModesFromMenu ? PlayerPrefs.GetInt("zMode1Clips") : 30);
                break;
            //Аптечек нет - начинаешь умирать.
            case ZombieModes.LowHP:
                //Без аптечек ты будешь умирать.
                ModeLowHP();
                break;
            //Где канистры?
            case ZombieModes.Kanistru:
                //Где канистры?
                ModeKanistru();
                break;
            //Защитить раненого.
            case ZombieModes.Chuvak:
                //Защитить раненого.
                ModeChuvak();
                break;
            //Защитить заложников.
            case ZombieModes.Perevod:
                //Защитить заложников.
                ModePerevod();
                break;
            //Убить жирного босса.
            case ZombieModes.FatBoss:
                //Убить жирного босса.
                FatBoss();
                break;
            //Продержаться определённое время.
            case ZombieModes.TimeSurvive:
                //Продержаться определённое время.
                TimeSurvive();
                break;
            //Бесконечные волны.
            case ZombieModes.Endless:
                //Бесконечные волны.
                Endless();
                break;
        }
    }
    ///////////////////////////////////////////Для режимов игры в зомби-мод/////////////////////////////////////////////
    void ModeStandart()
    {
        //Зомби.
        SpawnZombies();
        //Смена оружия включена.
        ui_element.selectGun.enabled = true;
    }
    /// <summary>
    /// Setup runs once and is guarded by start. Everything after it is written again every frame,
    /// so the weapon cannot be changed and the loaded ammo is reset to 999 each frame.
    /// </summary>
    void ModeOneWeapon(int ClassWeapon,int Weapon,int Clips)
    {
        //Если первый раз загружать.
        if(!start)
        {
            //Отключить выбор оружия.
            ui_element.selectGun.enabled = false;
            //Задать количество магазинов.
            mainPlayer.ammo_clip[ClassWeapon] = Clips;
            //Началась игра =).
            start = true;
            //Класс оружия.
            weaponClass = ClassWeapon;
            //Какое оружие.
            weapon = Weapon;
        }
        //Спавны.
        SpawnZombies();
        //Выдать выбранный класс.
        mainPlayer.id_weapon_slot = ClassWeapon;
        //Выдать выбранный класс.
        mainPlayer.id_type_gun = ClassWeapon;
        //Выдать выбранное оружие.
        mainPlayer.id_gun = Weapon;
        //Патроны в оружии.
        mainPlayer.load_ammo_gun[ClassWeapon] = 999;
        //Количество макса магазина по классу.
        mainPlayer.temp_ammo_clip_max[ClassWeapon] = Clips;
        //Назначить иконку оружия.
        ui_element.image_icon_weapon.sprite = mainPlayer.weapon[ClassWeapon].sprite_weapon[Weapon];
        //Назначить спрайт оружия игроку.
        mainPlayer.body_texture.sprite = mainPlayer.weapon[ClassWeapon].sprite_gun[0];
        //Назначить спрайт выстрела оружия игрока.
        mainPlayer.weapon_sparks.sprite = mainPlayer.weapon[ClassWeapon].sprite_sparks[0];
        //Позиция выстрела оружия игрока.
        mainPlayer.weapon_sparks.transform.position = mainPlayer.weapon[ClassWeapon].points_shot[0].transform.position;
        //Числовые значения патрон и магазинов в UI.
        ui_element.Text_ammo.text = mainPlayer.load_ammo_gun[ClassWeapon]+" | "+mainPlayer.ammo_clip[ClassWeapon];
    }
    /// <summary>
    /// Drains BaseHP * Mode2HPDamage / 100 about once per second. Example: BaseHP 100 and damage 5
    /// cost 5 HP per tick, so with no medicine a full bar lasts about 20 ticks.
    /// </summary>
    void ModeLowHP()
    {
        //Режимы загружены.
        if(!start)
        {
            start = true;
            //Таймер урона.
            Mode2Timer = 1;
            //Загрузить значение аптечки.
            Mode2MedicineValue = LoadModesFromMenu ? PlayerPrefs.GetFloat("zMode2Medicine") : Mode2MedicineValue;
            //Урон %.
            Mode2HPDamage = LoadModesFromMenu ? PlayerPrefs.GetFloat("zMode2Damage") : Mode2HPDamage;
            //Аптечек включить.
            Mode2ParentMedicine.SetActive(true);
            //Все аптечки на карте.
            Mode2Medicines = Mode2ParentMedicine.GetComponentsInChildren<SpriteRenderer>();
            //Выключает всем аптечкам GameObject.
            foreach (SpriteRenderer s in Mode2Medicines)
            {
                //Если иконка назначена.
                if (Mode2Icon)
                {
                    //Назначить иконки аптечке.
                    s.sprite = Mode2Icon;
                }
                //Выключить все аптечки.
                s.gameObject.SetActive(false);
            }
            //Включить только нужное число аптечек.
            for(int i = 0; i < Mode2Medicines.Length; i++)
            {
                //Если аптечек ещё есть.
                if(Mode2Count > 0)
                {
                    //Включить аптечку.
                    Mode2Medicines[i].gameObject.SetActive(true);
                    //Отнять аптечку.
                    Mode2Count--;
                    //Запас аптечек записываеться.
                    Mode2CountTemp = Mode2CountTemp < Mode2Medicines.Length ? Mode2CountTemp + 1 : 1;
                }
            }
        }
        //Если таймер больше 0.
        if(Mode2Timer > 0)
        {
            //Уменьшить таймер.
            Mode2Timer -= Time.deltaTime;
        }
        //Таймер дошел до 0.
        else
        {
            //Сбросить таймер.
            Mode2Timer = 1;
            //Дать ему урона.
            mainPlayer.ApplyDamage(mainPlayer.BaseHP * Mode2HPDamage / 100);
        }
        //Спавны.
        SpawnZombies();
    }
    /// <summary>
    /// Sets up the jerrycan task. Only the first can is shown; enabling the rest is left to other
    /// code.
    /// </summary>
    void ModeKanistru()
    {
        //Режимы загружены.
        if(!start)
        {
            start = true;
            //Загрузить количество канистр.
            Mode3Count = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode3Count") : Mode3Count;
            //Загрузить количество денег.
            Mode3Money = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode3Money") : Mode3Money;
            //Загрузить количество опыта.
            Mode3Exp = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode3Exp") : Mode3Exp;
            //Канистры для карты включить.
            Mode3ParentKanistru.SetActive(true);
            //UI, для 3 режима.
            ui_element.Mode3Task1.text = "Take " + (Mode3Count - Mode3CountCurrent) + " jerrycans and fil a car";
            // The float casts avoid integer division. Example: 2 of 5 cans give (int)(0.4*100) =
            // 40%.
            ui_element.Mode3Result.text = "Car filling - " + (int)((float)Mode3CountCurrent/(float)Mode3Count*100f) + "%";
            //Массив с канистрами.
            Mode3Kanistru = Mode3ParentKanistru.GetComponentsInChildren<SpriteRenderer>();
            //Включить задание для режима 3.
            ui_element.ModesUI[0].SetActive(true);
            //Сменить иконку канистр на карте.
            foreach (SpriteRenderer s in Mode3Kanistru)
            {
                //Если нужно поменять иконку.
                if (Mode3Icon)
                {
                    //Заменить иконку.
                    s.sprite = Mode3Icon;
                }
                //И выключить канистры для дальнейшего самостоятельного включения.
                s.gameObject.SetActive(false);
            }
            //Включить только 1ю канистру.
            Mode3Kanistru[0].gameObject.SetActive(true);
        }
        //Спавны.
        SpawnZombies();
    }
    /// <summary>
    /// Spawns a single hostage 0.7 units above the player, with the player's rotation.
    /// </summary>
    void ModeChuvak()
    {
        //1 чувак спавнится всего.
        if(!start)
        {
            //Создание чувака в GameObject.
            Mode4Hostage = Instantiate(Mode4HostagePrefab,new Vector2(mainPlayer.transform.position.x,mainPlayer.transform.position.y + 0.7f),mainPlayer.transform.rotation) as GameObject;
            //Число HP у заложника.
            Mode4Hostage.GetComponent<HostageController>().hp = LoadModesFromMenu ? PlayerPrefs.GetFloat("zMode4HP") / 100 * mainPlayer.BaseHP : Mode4HP / 100 * mainPlayer.BaseHP;
            //Задание в 4ом режиме.
            ui_element.ModesUI[1].SetActive(true);
            //Убрать вечное спавнение.
            start = true;
        }
        //Спавны.
        SpawnZombies();
    }
    void ModePerevod()
    {
        if (!start)
        {
            //Загрузить определённый момент режима 5.
            start = true;
            //HP заложников.
            Mode5HostageHP = LoadModesFromMenu ? PlayerPrefs.GetFloat("zMode5HP") : Mode5HostageHP;
            //Общее количество заложников.
            Mode5Vsego = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode5All") : Mode5Vsego;
            //Количество заложников за раз.
            Mode5Nakarte = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode5Map") : Mode5Nakarte;
            //Окно для перевода заложников.
            if (Mode5Nakarte == 1)
            {
                ui_element.ModesUI[1].SetActive(true);
            }
            //UI для задачи Mode3Task1.
            ui_element.ModesUI[0].SetActive(true);
            //Финальная задача.
            ui_element.Mode3Result.text = "- Kill all zombies";
            //Текущее количество заложников.
            Mode5CurrentSpawn = 0;
        }
        //Если остались заложники.
        if (Mode5Vsego + Mode5CurrentSpawn != 0)
        {
            //Число которое убывает в сторону 0.
            ui_element.Mode3Task1.text = "- Protect " + (Mode5Vsego + Mode5CurrentSpawn) + " hostages";
        }
        //Если задание завершено.
        else
        {
            //Задание выполнено.
            ui_element.Mode3Task1.text = "✓ Protected all hostages";
            //Цвет текста меняется на зелёненький.
            ui_element.Mode3Task1.color = new Color(64f/255f,128f/255f,0,1);
        }
        //Увеличивает таймер.
        Mode5Timer += Time.deltaTime;
        //Спавн заложников.
        if (Mode5Timer > 1.5f && Mode5Nakarte>0)
        {
            //Спавн.
            Instantiate(Mode5HostagePrefab,Mode5A.position,Mode5A.rotation);
            //Убавить количество заспавненных.
            Mode5Nakarte--;
            //Добавить кол-во текущих заспавненых.
            Mode5CurrentSpawn++;
            //Вычесть общее количество.
            Mode5Vsego--;
            //Обнулить таймер.
            Mode5Timer = 0;
        }
        //Спавны зомби.
        SpawnZombies();
    }
    /// <summary>
    /// Sets up the boss. Only zombieWavesRandom is replaced here, so the spawner follows it only
    /// when UseRandomZombieTypes is on.
    /// </summary>
    void FatBoss()
    {
        //Готово.
        if (!start)
        {
            //Позиция спавнов.
            int SpawnPosition = Random.Range(0, ChildSpawns.Length);
            //Бесконечная волна зомби пока жив босс.
            zombieWavesRandom = new int[] { 9999 };
            //Создание зомби-босса.
            Mode6FatBoss = Instantiate(Mode6Prefab, ChildSpawns[SpawnPosition].transform.position, ChildSpawns[SpawnPosition].transform.rotation) as GameObject;
            //Доступ к компоненту зомби-босса.
            Mode6ZombieBoss = Mode6FatBoss.GetComponent<zombie>();
            //Жизни зомби-босса.
            Mode6HP = LoadModesFromMenu ? PlayerPrefs.GetFloat("Mode6HP") : Mode6HP;
            //Дверные коллайдеры.
            foreach (Collider2D c in doorColls)
            {
                // The boss gets the same door pass-through as normal zombies. It is not added to
                // zombies or CurrentZombiesCount, so it does not hold back the wave end.
                Physics2D.IgnoreCollision(Mode6FatBoss.GetComponent<Collider2D>(), c, true);
            }
            //Загрузка закончена.
            start = true;
            //UI для режима.
            ui_element.ModesUI[0].SetActive(true);
            //Финальная задача.
            ui_element.Mode3Result.text = "- Kill all zombies";
        }
        //Если зомби-босс жив.
        if (Mode6ZombieBoss && Mode6ZombieBoss.HP > 0)
        {
            //То имеешь задачу его убить.
            ui_element.Mode3Task1.text = "- Kill a Zombie-Boss";
        }
        //Если зомби-босс убит.
        else if(!Mode6KilledBoss)
        {
            //Задача списывается.
            ui_element.Mode3Task1.text = "✓ Boss has been killed";
            //Цвет пройденой задачи.
            ui_element.Mode3Task1.color = new Color(64f/255f,128f/255f,0,1);
            //Режим убийства босса закончен.
            Mode6KilledBoss = true;
            //Больше зомби не спавнить.
            zombieWavesRandom[0] = 0;
        }
        //Спавны.
        SpawnZombies();
    }
    /// <summary>
    /// Timed survival uses Time.timeSinceLevelLoad, as the spawn start does.
    /// </summary>
    void TimeSurvive()
    {
        //Загружены.
        if(!start)
        {
            //Загрузить определённое время для выживания.
            Mode7Time = LoadModesFromMenu ? PlayerPrefs.GetFloat("zMode7Time") : Mode7Time;
            //UI для режима 7 - выживашки.
            ui_element.ModesUI[0].SetActive(true);
            //Название финальной задачи.
            ui_element.Mode3Result.text = "- Kill all zombies";
            //Определённое время задачи.
            ui_element.Mode3Task1.text = "- Hold on for a " + (int)Mode7Time + " sec";
            //Бесконечная волна зомби.
            zombieWavesRandom = new int[]{9999};
            //Загрузка окончена.
            start = true;
        }
        //Если меньше определённого времени.
        if (Time.timeSinceLevelLoad < Mode7Time)
        {
            //Обновлять оставшееся время.
            ui_element.Mode3Task1.text = "- Hold on for a " + (int)(Mode7Time - Time.timeSinceLevelLoad) + " sec";
        }
        //Если задание выполнено.
        else if (!Mode7FirstTask)
        {
            //Пометка задания выполненым.
            ui_element.Mode3Task1.text = "✓ You survived successful";
            //Цвет пройденой задачи.
            ui_element.Mode3Task1.color = new Color(64f/255f,128f/255f,0,1);
            //Пропуск первого задания.
            Mode7FirstTask = true;
            //Больше зомби не спавнить.
            zombieWavesRandom[0] = 0;
        }
        //Спавны.
        SpawnZombies();
    }
    /// <summary>
    /// Endless never finishes. When the last entry hits 0, a longer array is made at once, so the
    /// end-of-wave check always finds a next wave.
    /// </summary>
    void Endless()
    {
        //Первая загрузка режима.
        if(!start)
        {
            //Число зомби в каждой волне.
            Mode8Count = LoadModesFromMenu ? PlayerPrefs.GetInt("zMode8Count") : Mode8Count;
            //Создание нового массива волн.
            zombieWavesRandom = new int[Mode8ID];
            //Заполнение числа зомби в текущей волне.
            zombieWavesRandom[Mode8ID - 1] = Mode8Count;
            //Загрузка завершена.
            start = true;
        }
        //Количество зомби в волне пришло к 0.
        if (zombieWavesRandom[Mode8ID - 1] == 0)
        {
            //Добавление еще одной волны.
            Mode8ID++;
            //Создание нового массива волн.
            zombieWavesRandom = new int[Mode8ID];
            //Заполнение числа зомби в текущей волне.
            zombieWavesRandom[Mode8ID - 1] = Mode8Count;
        }
        //Спавны.
        SpawnZombies();
    }
    ///////////////////////////////////////////Для режимов игры в зомби-мод/////////////////////////////////////////////
}
