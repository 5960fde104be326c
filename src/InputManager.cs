/*
 * Routes button and axis queries either to Unity's Input class or to on-screen VirtualPad
 * controls, depending on the virtual joystick option from MainMenu. A single persistent instance
 * reads the options in Awake and again in RefreshOptions and switches between the digital and
 * analog stick objects. Every frame, DeactivateVirtualJoystick shows or hides the main pad and the
 * buttons when the option changes. Callers pass Unity's input names to GetButton, GetButtonDown,
 * GetButtonUp and GetAxis, and in virtual mode only the names each switch handles give a non-zero
 * answer.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
        /// <summary>
        /// Set by the first instance to wake; any later instance destroys itself.
        /// </summary>
        [System.NonSerialized]
        public static InputManager single;

        public bool debugIt;

        public UnityScript.Lang.Array buttonsLocked = new UnityScript.Lang.Array(new object[] { typeof(bool) });

        public bool forceVirtualJoystick;
        public bool useVirtualJoystick;
        public bool digitalStick;
        /// <summary>
        /// Starts false, so the first Update with virtual input off hides the pads; it limits the
        /// SetActive calls to one per change rather than one per frame.
        /// </summary>
        bool virtualJoystickDisabled;

        /// <summary>
        /// Analog pad read for movement when digitalStick is false; it is also the only stick
        /// DeactivateVirtualJoystick shows and hides.
        /// </summary>
        public VirtualPad joy;
        /// <summary>
        /// Read for movement when digitalStick is true.
        /// </summary>
        public VirtualPad digitalJoy;
        /// <summary>
        /// Separate pad for the furniture axes, read whatever stick is chosen.
        /// </summary>
        public VirtualPad furnitureJoy;
        public VirtualPad[] buttons; // element 0 is fire1, element 1 is fire2, element 2 is scroll up, element 3 is scroll down, element 4 is fire3

        public GameObject inputsGameObject;

        public GameObject digitalStickGameObject;
        public GameObject analogStickGameObject;

        void Awake()
        {
                DontDestroyOnLoad(gameObject);

                if (!single)
                        single = this;
                else
                        Destroy(gameObject);

                // Copies the options from MainMenu; forceVirtualJoystick then overrides them and
                // writes the value back, so a later RefreshOptions keeps virtual mode on.
                useVirtualJoystick = MainMenu.virtualJoystick;
                digitalStick = MainMenu.digitalStick;
                if (forceVirtualJoystick)
                {
                        MainMenu.virtualJoystick = true;
                        useVirtualJoystick = true;
                }

                // Only in virtual mode is the inputs root activated and exactly one of the two
                // stick objects turned on; otherwise they keep their scene state.
                if (useVirtualJoystick)
                {
                        inputsGameObject.SetActive(true);

                        if (digitalStick)
                        {
                                analogStickGameObject.SetActive(false);
                                digitalStickGameObject.SetActive(true);
                        }
                        else
                        {
                                digitalStickGameObject.SetActive(false);
                                analogStickGameObject.SetActive(true);
                        }
                }
        }

        /// <summary>
        /// Repeats the stick swap from Awake after the options change but does not activate
        /// inputsGameObject; the main pad and the buttons follow on the next Update through
        /// DeactivateVirtualJoystick.
        /// </summary>
        public virtual void RefreshOptions()
        {
                useVirtualJoystick = MainMenu.virtualJoystick;
                digitalStick = MainMenu.digitalStick;
                if (useVirtualJoystick)
                {
                        if (digitalStick)
                        {
                                analogStickGameObject.SetActive(false);
                                digitalStickGameObject.SetActive(true);
                        }
                        else
                        {
                                digitalStickGameObject.SetActive(false);
                                analogStickGameObject.SetActive(true);
                        }
                }
        }

        void Update()
        {
                DeactivateVirtualJoystick();
        }

        /// <summary>
        /// In virtual mode Fire1, Fire2 and Fire3 map to buttons elements 0, 1 and 4 and read
        /// buttonRepeat; any other name gives false instead of falling back to Input.
        /// </summary>
        public virtual bool GetButton(string button)
        {
                if (useVirtualJoystick)
                {
                        switch (button)
                        {
                                case "Fire1":
                                        return buttons[0].buttonRepeat;
                                        break;
                                case "Fire2":
                                        return buttons[1].buttonRepeat;
                                        break;
                                case "Fire3":
                                        return buttons[4].buttonRepeat;
                                        break;
                                default:
                                        return false;
                                        break;
                        }
                }
                else
                        return Input.GetButton(button);
        }

        /// <summary>
        /// Same mapping as GetButton, read from each pad's buttonDown.
        /// </summary>
        public virtual bool GetButtonDown(string button)
        {
                if (useVirtualJoystick)
                {
                        switch (button)
                        {
                                case "Fire1":
                                        return buttons[0].buttonDown;
                                        break;
                                case "Fire2":
                                        return buttons[1].buttonDown;
                                        break;
                                case "Fire3":
                                        return buttons[4].buttonDown;
                                        break;
                                default:
                                        return false;
                                        break;
                        }
                }
                else
                        return Input.GetButtonDown(button);
        }

        /// <summary>
        /// Same mapping as GetButton, read from each pad's buttonUp.
        /// </summary>
        public virtual bool GetButtonUp(string button)
        {
                if (useVirtualJoystick)
                {
                        switch (button)
                        {
                                case "Fire1":
                                        return buttons[0].buttonUp;
                                        break;
                                case "Fire2":
                                        return buttons[1].buttonUp;
                                        break;
                                case "Fire3":
                                        return buttons[4].buttonUp;
                                        break;
                                default:
                                        return false;
                                        break;
                        }
                }
                else
                        return Input.GetButtonUp(button);
        }

        /// <summary>
        /// In virtual mode each axis name is answered from the pads, and unlisted names give 0;
        /// outside it the name goes straight to Input.GetAxis.
        /// </summary>
        public virtual float GetAxis(string axis)
        {
                if (useVirtualJoystick)
                {
                        switch (axis)
                        {
                                // Horizontal and Vertical take the x and y of whichever stick
                                // digitalStick selects.
                                case "Horizontal":
						if (digitalStick)
                                                return digitalJoy.position.x;
						else
							return joy.position.x;
                                        break;
                                case "Vertical":
                                        if (digitalStick)
                                                return digitalJoy.position.y;
                                        else
                                                return joy.position.y;
                                        break;
                                // Scroll up held gives 1 and scroll down held gives -1; if both
                                // are held, the up button is checked first and the result is 1.
                                case "Mouse ScrollWheel":
                                        if (buttons[2].buttonRepeat)
                                                return 1;
                                        else if (buttons[3].buttonRepeat)
                                                return -1;

                                        return 0;
                                        break;
                                case "Furniture Horizontal":
                                        return (furnitureJoy.position.x);
                                        break;
                                case "Furniture Vertical":
                                        return (furnitureJoy.position.y);
                                        break;
                                // Uses tap counts with the opposite sign to the scroll case: a tap
                                // on element 3 gives 1 and a tap on element 2 gives -1, and
                                // element 3 is checked first.
                                case "Rotate Furniture":
                                        if (buttons[3].tapCount > 0)
                                        {
                                                return 1;
                                        }
                                        else
                                        if (buttons[2].tapCount > 0)
                                        {
                                                return -1;
                                        }
                                        return 0;
                                default:
                                        return 0;
                                        break;
                        }
                }
                else
                        return Input.GetAxis(axis);
        }

        /// <summary>
        /// Acts only when the option and the flag disagree: with virtual input off it hides joy and
        /// every button once, and with it on it shows them again once; digitalJoy and furnitureJoy
        /// are left alone.
        /// </summary>
        public virtual void DeactivateVirtualJoystick()
        {
                if (!useVirtualJoystick)
                {
                        if (virtualJoystickDisabled == false)
                        {
                                joy.gameObject.SetActive(false);
                                foreach (VirtualPad button in buttons)
                                {
                                        button.gameObject.SetActive(false);
                                }
                                virtualJoystickDisabled = true;
                                Debugs.Print("virtual joysticks disabled!", debugIt);
                        }
                }
                else
                {
                        if (virtualJoystickDisabled)
                        { // if virtual joysticks are used please re-activate them
                                joy.gameObject.SetActive(true);
                                foreach (VirtualPad button in buttons)
                                {
                                        button.gameObject.SetActive(true);
                                }
                                virtualJoystickDisabled = false;
                                Debugs.Print("virtual joysticks enabled!", debugIt);
                        }
                }
        }
}
