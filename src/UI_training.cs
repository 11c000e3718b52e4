/*
 * Runs a guided UI tutorial over existing buttons. On start it picks the first Main_Step entry
 * whose saved completion flag is 0 and whose gate PlayerPrefs key holds the required value, and
 * marks it done at once. It then collects the weapon and armor selection buttons, each with an
 * added Button_event, and places a hand pointer, a circle highlight and an assistant for step 0.
 * Update watches the Button_event of the current step's active_button and calls Next_Step on a
 * click, while timed steps advance through the wait_timer coroutine instead. Next_Step locks the
 * finished step, increments Cur_Step and sets up the next step, and after the last step it hides
 * the helpers and unlocks every button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Туториал UI
/// </summary>
public class UI_training : MonoBehaviour
{
    /// <summary>
    /// Each entry is one tutorial; Start runs at most one of them, the first in list order that
    /// qualifies.
    /// </summary>
    public List<Main_Step> main_Step;
    public Assistant_manager assistant_manager;
    public Individual_changes individual_changes;

    [Header ("-----Source-----")]
    public Transform Canvas_tr;
    public GameObject pref_Hand_push;
    public GameObject pref_Assistant;
    public GameObject pref_Circle;
    /// <summary>
    /// all_buttons and all_button_event are filled in pairs, so a button's index in all_buttons
    /// selects its Button_event; the two lists must keep the same order and length.
    /// </summary>
    public List<Button> all_buttons;
    public List<Button_event> all_button_event;

    /// <summary>
    /// Both are created once under the first step's active button and re-parented by later steps.
    /// </summary>
    private RectTransform cur_Hand, cur_Circle;
    /// <summary>
    /// Index into main_Step of the running tutorial; it only has meaning while isTutorial is true.
    /// </summary>
    private int cur_main_Step;
    /// <summary>
    /// Stays false when no entry qualifies, and then Update does nothing.
    /// </summary>
    private bool isTutorial;

    void Start()
    {
        Initialize_tutorial();
    }

    public void Initialize_tutorial()//Первичная отртсовка и инициализация туториала
    {
        for (int i = 0; i < main_Step.Count; i++)
        {
            // Entries with an empty Active_PlPrefs are skipped. PlayerPrefs.GetInt returns 0 for a
            // missing key, so a tutorial never seen before passes the flag test. The gate value
            // must match exactly: with Active_PP_int 2, the entry runs only while the named key
            // holds 2.
            if (main_Step[i].Active_PlPrefs !=string.Empty && PlayerPrefs.GetInt("Tutorial_" + main_Step[i].id_step) == 0 && PlayerPrefs.GetInt(string.Empty + main_Step[i].Active_PlPrefs) == main_Step[i].Active_PP_int)
            {
                isTutorial = true;
                cur_main_Step = i;
                break;
            }
        }

        if(isTutorial)
        {
            // The flag is saved before any step is shown, so leaving midway still counts as
            // completed.
            PlayerPrefs.SetInt("Tutorial_" + main_Step[cur_main_Step].id_step, 1);

            if (individual_changes.select_weapon)
            {
                for (int i = 0; i < individual_changes.select_weapon.childCount; i++)
                {
                    // Each child gets a new Button_event here, and every call appends another
                    // button/event pair to both lists.
                    all_buttons.Add(individual_changes.select_weapon.GetChild(i).GetComponent<Button>());
                    all_button_event.Add(individual_changes.select_weapon.GetChild(i).gameObject.AddComponent<Button_event>());
                }
            }

            if (individual_changes.select_armor)
            {
                for (int i = 0; i < individual_changes.select_armor.childCount; i++)
                {
                    all_buttons.Add(individual_changes.select_armor.GetChild(i).GetComponent<Button>());
                    all_button_event.Add(individual_changes.select_armor.GetChild(i).gameObject.AddComponent<Button_event>());
                }
            }

            // Patches active_button on chosen steps with buttons found under the selection
            // containers. For example, {From = select_armor, Tutorial_main_State = 0,
            // Tutorial_State = 2, Tutorial_button = 1} sets main_Step[0].Step[2].active_button to
            // the second child of select_armor. This runs before the hand is placed because step 0
            // may take its button from here.
            for (int i = 0; i < individual_changes.Added_Buttons.Count; i++)
            {
                if(individual_changes.Added_Buttons[i].From == Ind_mas.select_weapon)
                {
                    main_Step[individual_changes.Added_Buttons[i].Tutorial_main_State].Step[individual_changes.Added_Buttons[i].Tutorial_State].active_button = individual_changes.select_weapon.GetChild(individual_changes.Added_Buttons[i].Tutorial_button).GetComponent<Button>();
                }
                else if(individual_changes.Added_Buttons[i].From == Ind_mas.select_armor)
                {
                    main_Step[individual_changes.Added_Buttons[i].Tutorial_main_State].Step[individual_changes.Added_Buttons[i].Tutorial_State].active_button = individual_changes.select_armor.GetChild(individual_changes.Added_Buttons[i].Tutorial_button).GetComponent<Button>();
                }
            }

            //-----Подключение рабочего стола-----
            if (!cur_Hand)
            {
                // The hand is parented to step 0's active_button, so that button must be set. The
                // position passed to Instantiate is then replaced by the anchoredPosition on the
                // next line.
                cur_Hand = (Instantiate(pref_Hand_push, main_Step[cur_main_Step].Step[0].position_Hand, Quaternion.Euler(main_Step[cur_main_Step].Step[0].rotation_Hand.x, main_Step[cur_main_Step].Step[0].rotation_Hand.y, main_Step[cur_main_Step].Step[0].rotation_Hand.z), main_Step[cur_main_Step].Step[0].active_button.transform) as GameObject).GetComponent<RectTransform>();
            }
            cur_Hand.anchoredPosition = main_Step[cur_main_Step].Step[0].position_Hand;

            if (!cur_Circle)
            {
                cur_Circle = (Instantiate(pref_Circle, main_Step[cur_main_Step].Step[0].position_Hand, Quaternion.Euler(main_Step[cur_main_Step].Step[0].rotation_Hand.x, main_Step[cur_main_Step].Step[0].rotation_Hand.y, main_Step[cur_main_Step].Step[0].rotation_Hand.z), main_Step[cur_main_Step].Step[0].active_button.transform) as GameObject).GetComponent<RectTransform>();
            }
            cur_Circle.anchoredPosition = main_Step[cur_main_Step].Step[0].position_Hand;
            // The circle always starts hidden; only Next_Step can show it.
            cur_Circle.gameObject.SetActive(false);

            //-----Подключение дефолтного ассистента-----
            if (!assistant_manager.anim_Assistant)
            {
                // A default assistant is created under Canvas_tr only when none was assigned.
                assistant_manager.anim_Assistant = (Instantiate(pref_Assistant, Vector3.zero, Quaternion.identity, Canvas_tr) as GameObject).GetComponent<Animator>();
            }

            assistant_manager.anim_Assistant.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // The text is taken from the first child of the assistant's last child, so the prefab
            // must keep that layout.
            assistant_manager.Text_assistant = assistant_manager.anim_Assistant.transform.GetChild(assistant_manager.anim_Assistant.transform.childCount - 1).GetChild(0).GetComponent<Text>();

            //Первый шаг
            for (int i = 0; i < all_buttons.Count; i++)
            {
                // The blanket pass comes first and the step's own buttons are enabled after it.
                // Reversing the order would let the blanket pass disable them again.
                all_buttons[i].enabled = main_Step[cur_main_Step].Step[0].isAll_Buttons_active;
            }
            for (int i = 0; i < main_Step[cur_main_Step].Step[0].available_Buttons.Count; i++)
            {
                main_Step[cur_main_Step].Step[0].available_Buttons[i].enabled = true;
            }

            if (main_Step[cur_main_Step].Step[0].active_button)
            {
                main_Step[cur_main_Step].Step[0].active_button.enabled = true;
            }

            // A timeScale of 0 freezes scaled time, but wait_timer waits in real time, so timed
            // steps still advance.
            if (main_Step[cur_main_Step].Step[0].isTimeScaleStop)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }

            // This test indexes with Cur_Step while the rest of the block uses index 0; the two
            // agree while Cur_Step is 0.
            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isTime_assistant)
            {
                cur_Hand.gameObject.SetActive(false);
                // Hides the hand and starts the coroutine by name, passing wait_time in seconds.
                StartCoroutine("wait_timer", main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].wait_time);
            }

            assistant_manager.Active_Assistant(main_Step[cur_main_Step].Step[0].isActive_assistant, main_Step[cur_main_Step].Step[0].assistant_side, main_Step[cur_main_Step].Step[0].assistant_text_side, main_Step[cur_main_Step].Step[0].string_assistant);
        }
    }

    private void Update()
    {
        if(isTutorial)
        {
            // The bounds check stops indexing past the end once the last step has run.
            if (main_Step[cur_main_Step].Cur_Step < main_Step[cur_main_Step].Step.Count)
            {
                // Timed steps are skipped so that a click cannot advance them twice. The step's
                // active_button must be in all_buttons, since its index there selects the
                // Button_event.
                if (!main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isTime_assistant && all_button_event[all_buttons.IndexOf(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button)].isClicked)
                {
                    Next_Step();
                }
            }
        }
    }

    private void Next_Step()
    {
        #region First_step
        /* Разблокировка кнопок первого обязательно должна быть в начале! В дальнейшем скрипт криво считать, что при закрытии некоторых кнопок, общее количество шагов одно, а фактическое меньше отработано
         */
        if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button && !main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isTime_assistant && !main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isActive_button_in_next_step)
        {
            // The click flag is cleared, the button's listeners are fired from here, and the
            // button is locked. Steps with isActive_button_in_next_step keep their button
            // untouched.
            all_button_event[all_buttons.IndexOf(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button)].isClicked = false;
            main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button.onClick.Invoke();
            main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button.enabled = false;
        }

        // -----------Деактивация кнопок после отработки----------------
        if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons.Count > 0)
        {
            // Locks the extra buttons that the finished step had opened.
            for (int i = 0; i < main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons.Count; i++)
            {
                main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons[i].enabled = false;
            }
        }
        #endregion

        #region Change
        // Progress is stored on the Main_Step object itself, and Update reads it from there.
        main_Step[cur_main_Step].Cur_Step++;

        if (main_Step[cur_main_Step].Cur_Step < main_Step[cur_main_Step].Step.Count)
        {
            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button)
            {
                // Clears any earlier click on the next step's button so that a stale flag does not
                // skip the step at once, for example when two steps share one button.
                all_button_event[all_buttons.IndexOf(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button)].isClicked = false;
            }

            // -----------Разблокировка кнопок после отработки----------------

            Unlock_all_Buttons(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isAll_Buttons_active);

            // -----------Добавить кнопки для разблокировки после отработки----------------
            if (main_Step[cur_main_Step].Cur_Step > 0 & main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons.Count > 0)
            {
                // These extra buttons are enabled after Unlock_all_Buttons, so they stay usable
                // even when the step locks everything else.
                for (int i = 0; i < main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons.Count; i++)
                {
                    main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].available_Buttons[i].enabled = true;
                }
            }



            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isActive_Circle)
            {
                if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].circle_object)
                {
                    // The circle is moved under circle_object, centred on it and scaled. If
                    // circle_object is missing, the code only logs and still shows the circle
                    // wherever it was.
                    cur_Circle.transform.SetParent(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].circle_object.transform);
                    cur_Circle.anchoredPosition = Vector2.zero;
                    cur_Circle.transform.localScale = main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].scale_circle;
                }
                else
                {
                    Debug.Log("<color=red>IN UI_training.main_Step[</color>" + cur_main_Step + "<color=red>].step[</color>" + main_Step[cur_main_Step].Cur_Step + "<color=red>].circle_object is NULL!!</color>");
                }

                cur_Circle.gameObject.SetActive(true);
            }
            else
            {
                cur_Circle.gameObject.SetActive(false);
            }

            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isTime_assistant)
            {
                // On a timed step the hand is hidden, and wait_timer calls Next_Step after
                // wait_time real seconds.
                cur_Hand.gameObject.SetActive(false);
                StartCoroutine("wait_timer", main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].wait_time);
            }
            else
            {
                Debug.Log("Active");
                cur_Hand.gameObject.SetActive(true);
                // A step that is not timed needs an active_button, which is enabled here before
                // the hand is moved onto it.
                main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button.enabled = true;
                cur_Hand.transform.SetParent(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].active_button.transform);
                // The rotation is set in world space, while the position on the next line is
                // relative to the new parent.
                cur_Hand.transform.rotation = Quaternion.Euler(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].rotation_Hand.x, main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].rotation_Hand.y, main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].rotation_Hand.z);
                cur_Hand.anchoredPosition = main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].position_Hand;
            }

            assistant_manager.Active_Assistant(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isActive_assistant, main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].assistant_side, main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].assistant_text_side, main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].string_assistant);

            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step].isTimeScaleStop)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }

            /* По выключению руки
               */
            if (main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step - 1].isEnabled_Hand)
            {
                // Reads the previous step's isEnabled_Hand. When it is true, the hand is forced
                // visible again, even if a timed step just hid it. When it is false, nothing
                // changes.
                cur_Hand.gameObject.SetActive(main_Step[cur_main_Step].Step[main_Step[cur_main_Step].Cur_Step - 1].isEnabled_Hand);
            }

        }
        else
        {
            // Past the last step: hide the hand and assistant and return control of all buttons.
            cur_Hand.gameObject.SetActive(false);
            assistant_manager.Active_Assistant(false, assistant_sides.Left, assistant_text_sides.Down, "Deactive");
            #region Last_step
            Unlock_all_Buttons(true);
            #endregion
        }
        #endregion

        // After the last step this logs Step.Count.
        Debug.Log("State " + main_Step[cur_main_Step].Cur_Step);
    }

    /// <summary>
    /// Toggles only the Button components; their GameObjects stay visible.
    /// </summary>
    private void Unlock_all_Buttons(bool isUnlock)
    {
        for (int i = 0; i < all_buttons.Count; i++)
        {
            all_buttons[i].enabled = isUnlock;
        }
    }

    /// <summary>
    /// Waits in real time so that a paused timeScale cannot stall the tutorial.
    /// </summary>
    IEnumerator wait_timer(float t)
    {
        yield return new WaitForSecondsRealtime(t);
        Next_Step();
    }
}

/// <summary>
/// Serialized description of one tutorial: its save id, its gate condition and its ordered steps.
/// </summary>
[System.Serializable]
public class Main_Step
{
    public string main_step_name;
    [Tooltip ("идентификатор для сохранения пройденного обучения")] public int id_step;
    /// <summary>
    /// Name of the PlayerPrefs key that must hold Active_PP_int for this tutorial to start.
    /// </summary>
    public string Active_PlPrefs;
    public int Active_PP_int;
    /// <summary>
    /// Runtime step index, advanced by Next_Step; it equals Step.Count once the tutorial has
    /// finished.
    /// </summary>
    [HideInInspector] public int Cur_Step;
    public List<Steps> Step;
}

[System.Serializable]
public class Steps
{
    public string step_name;
    public Button active_button;
    [Tooltip("Active buttons in this step")] public List<Button> available_Buttons;
    public bool isAll_Buttons_active;
    /// <summary>
    /// position_Hand is the hand's anchoredPosition under its button, and rotation_Hand holds Euler
    /// angles in degrees.
    /// </summary>
    public Vector3 position_Hand, rotation_Hand;
    public GameObject circle_object;
    public bool isActive_Circle;
    public Vector3 scale_circle = new Vector3(1f, 1f, 1f);
    public bool isTimeScaleStop;
    /// <summary>
    /// When true, Next_Step neither fires nor locks this step's active_button.
    /// </summary>
    public bool isActive_button_in_next_step;
    public bool isActive_assistant;
    public assistant_sides assistant_side;
    public assistant_text_sides assistant_text_side = assistant_text_sides.Down;
    [TextArea(3, 5)] public string string_assistant;
    /// <summary>
    /// When true, the step advances after wait_time seconds instead of on a click.
    /// </summary>
    public bool isTime_assistant;
    public float wait_time;
    [Tooltip("is Enabled hand after all steps")]public bool isEnabled_Hand;
}

/// <summary>
/// Holds the assistant's Animator and Text and shows or hides them for each step.
/// </summary>
[System.Serializable]
public class Assistant_manager
{
    public Text Text_assistant;
    public Animator anim_Assistant;
    /// <summary>
    /// Y values for the text panel's anchoredPosition, for the Up and Down layouts.
    /// </summary>
    public float pos_UP, pos_Down;

    /// <summary>
    /// Активация и деактивация ассиситента 
    /// </summary>
    /// <param name="isActive_assistant"></param>
    /// <param name="assistant_side"></param>
    /// <param name="text_assistant"></param>
    public void Active_Assistant(bool isActive_assistant, assistant_sides assistant_side, assistant_text_sides assistant_text_side, string text_assistant)
    {
        // On activation, Left sets the Animator integer "State" to 1 and Right sets it to 2. The
        // text panel's y is set to pos_UP or pos_Down while its x is kept, and the text is
        // replaced. Deactivation only hides the GameObject.
        if (isActive_assistant)
        {
            anim_Assistant.gameObject.SetActive(true);

            switch (assistant_side)
            {
                case assistant_sides.Left:
                    anim_Assistant.SetInteger("State", 1);
                    break;
                case assistant_sides.Right:
                    anim_Assistant.SetInteger("State", 2);
                    break;
            }

            if (assistant_text_side == assistant_text_sides.Up)
            {
                Text_assistant.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(Text_assistant.transform.parent.GetComponent<RectTransform>().anchoredPosition.x, pos_UP);
            }
            else
            {
                Text_assistant.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(Text_assistant.transform.parent.GetComponent<RectTransform>().anchoredPosition.x, pos_Down);
            }
            Text_assistant.text = text_assistant;
        }
        else
        {
            anim_Assistant.gameObject.SetActive(false);
        }
    }
}

[System.Serializable]
public class Individual_changes
{
    /// <summary>
    /// Containers whose children are the selection buttons; either one may be left unset.
    /// </summary>
    public Transform select_weapon;
    public Transform select_armor;
    public List<Individual_massives> Added_Buttons;
}

[System.Serializable]
public class Individual_massives
{
    /// <summary>
    /// From chooses which container Tutorial_button indexes into; the other three fields locate the
    /// step and the child.
    /// </summary>
    public Ind_mas From;
    public int Tutorial_main_State;
    public int Tutorial_State;
    public int Tutorial_button;
}
