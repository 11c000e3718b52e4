/*
 * Turns touch presses and drags on a UI image into a direction for moving or firing. Its flags set
 * it up as a move stick, a fire stick or both; the image it sits on is the base and its first
 * child is the knob. Press and drag set the direction and the knob position, and release zeroes
 * them. The axis methods return that direction, or the keyboard axes when it is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler 
{
    public bool Joystick_move;
    public bool Joystick_fire;
    public bool fire_ok;
    // Joystick_fire
    Image Joystick_img_fire;
    Image bgImage_fire;
    Vector3 inputVector_fire;
    // Joystick_move
    Image Joystick_img_move;
    Image bgImage_move;
    Vector3 inputVector_move;
    /// <summary>
    /// Both flags read the same image and child, so a component with both set drives both vectors
    /// from one stick.
    /// </summary>
    void Start()
    {
        if(Joystick_move)
        {
	        bgImage_move 		= GetComponent<Image>();
            Joystick_img_move = transform.GetChild(0).GetComponent<Image>();
        }
        if(Joystick_fire)
        {
            bgImage_fire 		= GetComponent<Image>();
            Joystick_img_fire 	= transform.GetChild(0).GetComponent<Image>();
        }
    }

    public virtual void OnDrag(PointerEventData ped)
    {
    	Vector2 look_pos;
        if( Joystick_move)
        {
            // The pointer becomes a local point measured from the base's pivot, then is divided by
            // the base size into base widths and heights.
            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage_move.rectTransform, ped.position, ped.pressEventCamera, out look_pos))
            {
                look_pos.x = look_pos.x/bgImage_move.rectTransform.sizeDelta.x;
                look_pos.y = look_pos.y/bgImage_move.rectTransform.sizeDelta.y;
                // This vector is scaled by 2.5 and clamped to length 1, and it only places the
                // knob, which moves at most a third of the base size from the pivot.
                inputVector_move = new Vector3(look_pos.x*2.5f, 0.0f , look_pos.y*2.5f);
                inputVector_move = inputVector_move.magnitude > 1.0f ? inputVector_move.normalized : inputVector_move;
                Joystick_img_move.rectTransform.anchoredPosition = new Vector3(inputVector_move.x*(bgImage_move.rectTransform.sizeDelta.x/3), inputVector_move.z*(bgImage_move.rectTransform.sizeDelta.y/3));
                // The output gives the vertical part three times the horizontal weight and is
                // normalized, so any nonzero drag yields a unit direction: a point at (0.2, 0.1)
                // gives (0.5, 0.75), then about (0.55, 0.83).
                inputVector_move = new Vector3(look_pos.x*2.5f, 0.0f , look_pos.y*7.5f);
                inputVector_move = inputVector_move.normalized;
            }
        }

        Vector2 look_pos1;
        if( Joystick_fire)
        {
            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage_fire.rectTransform, ped.position, ped.pressEventCamera, out look_pos1))
            {
                look_pos1.x = look_pos1.x/bgImage_fire.rectTransform.sizeDelta.x;
                look_pos1.y = look_pos1.y/bgImage_fire.rectTransform.sizeDelta.y;
                inputVector_fire = new Vector3(look_pos1.x*2.5f, 0.0f , look_pos1.y*2.5f);
                inputVector_fire = inputVector_fire.magnitude > 1.0f ? inputVector_fire.normalized : inputVector_fire;
                Joystick_img_fire.rectTransform.anchoredPosition = new Vector3(inputVector_fire.x*(bgImage_fire.rectTransform.sizeDelta.x/3), inputVector_fire.z*(bgImage_fire.rectTransform.sizeDelta.y/3));
                inputVector_fire = new Vector3(look_pos1.x*2.5f, 0.0f , look_pos1.y*7.5f);
                inputVector_fire = inputVector_fire.normalized;
            }
        }
    }

    public virtual void OnPointerUp(PointerEventData ped)
    {
        if(Joystick_move)
        {
            inputVector_move = Vector3.zero;
            Joystick_img_move.rectTransform.anchoredPosition = Vector3.zero; 
        }   
        if(Joystick_fire)
        {
            inputVector_fire = Vector3.zero;
            Joystick_img_fire.rectTransform.anchoredPosition = Vector3.zero;
            StopAllCoroutines();
            fire_ok = false;
        }
    }

    /// <summary>
    /// The press moves the knob at once; the fire coroutine sets fire_ok only after 0.15 s, and
    /// release clears it and stops a coroutine still waiting.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData ped)
    {
        // Running the drag logic on press sets the direction and knob even for a tap with no
        // movement.
        OnDrag(ped);
        if(Joystick_fire)
        {
            StartCoroutine(fire());
        }
    }

    IEnumerator fire()
    {
        yield return new WaitForSeconds(0.15f);
        fire_ok = true;
    }

    /// <summary>
    /// A zero component falls through to the Horizontal input axis, so keys work while the stick is
    /// idle. The fire getters fall back to the same axes as these.
    /// </summary>
    public float HorizontalMove()
    {
        if(inputVector_move.x != 0)
        {
            return inputVector_move.x;
        }else{
            return Input.GetAxis("Horizontal");
        }
    }
    public float VerticalMove()
    {
        if(inputVector_move.z != 0)
        {
            return inputVector_move.z;
        }else{
            return Input.GetAxis("Vertical");
        }
    }
    public float HorizontalFire()
    {
        if(inputVector_fire.x != 0)
        {
            return inputVector_fire.x;
        }else{
            return Input.GetAxis("Horizontal");
        }
    }
    public float VerticalFire()
    {
        if(inputVector_fire.z != 0)
        {
            return inputVector_fire.z;
        }else{
            return Input.GetAxis("Vertical");
        }
    }
}
