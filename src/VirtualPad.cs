/*
 * Drives an on-screen touch control that acts as a button, an analog stick or a digital stick,
 * depending on inputType. It publishes its state through public fields such as position and the
 * button flags. UI event callbacks for grab, release, finger over and pressed, and button down, up
 * and click update those fields. LateUpdate then turns the grabbed pointer into a clamped stick
 * offset, or feeds the digital axes into an Animator. Disabling the component or loading a level
 * clears the input state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;            // Required when using Event data.

[System.Serializable]
public class VirtualPad : MonoBehaviour
{
    public InputType inputType;
    public bool firstTouch;
    public int tapCount;
    public Vector2 position;
    public bool buttonRepeat;
    public bool buttonDown;
    public bool buttonUp;
    public int waitDelay;

    public Vector2 offset;                               // Distance between joystick and finger circle where tapping occured.
    public float joystickRange;                          // Limits the joystick movement

    float unitsPerSecond;                                // Thumb movement speed.

    public float timeToThumbReachCenter = 0.02f;         // How long it takes to move thumbstick to center.

    public bool fingerOver;
    public bool fingerPressed;

    PointerEventData pointer;

    Animator anim;

    /// <summary>
    /// joystickRange is half the parent rect's width, so a parent 200 wide gives 100 units; the
    /// Animator is fetched only for the digital stick.
    /// </summary>
    public virtual void Start()
    {
        // The range limit for the analog stick.
        if (inputType == InputType.AnalogStick)
            joystickRange = (transform.parent as RectTransform).sizeDelta.x / 2;
        else
        if (inputType == InputType.DigitalStick)
        {
            anim = GetComponent<Animator>();
        }
    }

    public virtual void LateUpdate()
    {
        if (inputType == InputType.Button)
        {
           
        }        

        if (inputType == InputType.AnalogStick)
        {
            if (pointer != null)
            {
                // Speed comes from the distance before this frame's move, so on release the stick
                // returns in about timeToThumbReachCenter: 50 units / 0.02 s = 2500 units per
                // second.
                unitsPerSecond = Vector3.Distance(transform.localPosition, Vector3.zero) / timeToThumbReachCenter;
                transform.position = pointer.position + offset;
                // Clamping keeps the thumb inside a circle of joystickRange, so the normalized
                // position below has magnitude at most 1; with range 100, an offset of (60, 80)
                // gives (0.6, 0.8).
                transform.localPosition = Vector3.ClampMagnitude(transform.localPosition, joystickRange);
            }
            else
            {
                // Move the stick to center.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, Time.deltaTime * unitsPerSecond);
            }

            // The actual position of the stick sent to input manager.
            position.x = transform.localPosition.x / joystickRange;
            position.y = transform.localPosition.y / joystickRange;
        }

        if (inputType == InputType.DigitalStick)
        {

            // Assign to the axis of the animator. The hero will listen to these values.
            anim.SetFloat("Horizontal", position.x);
            anim.SetFloat("Vertical", position.y);
        }
    }

    public virtual void GetButtonClick()
    {
        buttonDown = true;
        buttonRepeat = false;
    }

    public virtual void GetButtonDown()
    {
        print("button down");
        buttonRepeat = true;
    }


    
    public virtual void GetButtonUp()
    {
        buttonUp = true;
        buttonRepeat = false;

        // Delay clears buttonDown and buttonUp one frame later, so code polling these flags sees
        // them for a single frame.
        StartCoroutine(Delay());
    }

    public virtual IEnumerator Delay()
    {
        yield return null;

        buttonDown = false;
        buttonUp = false;
    }

    public virtual void IgnorePointerOverUI(bool value)
    {
        GameController.ignoreOverUI = value;
    }

    public virtual void GrabJoystick(BaseEventData data)
    {
        // The pointer is read every LateUpdate until ReleaseJoystick clears it; offset keeps the
        // thumb's distance from the finger so the stick does not jump under the touch point.
        pointer = data as PointerEventData;

        // Where tap is occured.
        offset = (Vector2)(transform.position - (Vector3)pointer.position);
    }

    public virtual void ReleaseJoystick()
    {
        pointer = null;


    }

    public virtual void SetVerticalAxis(int value)
    {
        // Axes change only while the finger is both pressed and over this control;
        // SetFingerPressed and SetFingerOver zero position when either ends.
        if (fingerPressed && fingerOver)
            position.y = value;
    }

    public virtual void SetHorizontalAxis(int value)
    {
        if (fingerPressed && fingerOver)
            position.x = value;
    }

    public virtual void SetFingerPressed(bool enabled)
    {
        fingerPressed = enabled;

        if (!enabled) position = Vector2.zero;
    }

    public virtual void SetFingerOver(bool enabled)
    {
        fingerOver = enabled;

        if (!enabled) position = Vector2.zero;
    }

    public virtual void Print()
    {
        print("hello");
    }

    public virtual void OnLevelWasLoaded()
    {
        ResetVirtualPad();
    }

    public virtual void OnDisable()
    {
        ResetVirtualPad();
    }

    /// <summary>
    /// Called on disable and level load so no held stick or button state carries over.
    /// </summary>
    public virtual void ResetVirtualPad()
    {
        print("FUCK YOU");

        firstTouch = false;
        tapCount = 0;
        position = Vector2.zero;
        buttonRepeat = false;
        buttonDown = false;
        buttonUp = false;
    }
}
