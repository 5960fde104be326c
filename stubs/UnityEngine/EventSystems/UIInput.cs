// Stand-in for the Unity engine's UI: UIInput, how the host's click / hold / type / slide commands reach the UI (the engine's input module).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Delivers a touch on a UI object the way the engine's input module does for a touch screen:
    /// press = pointer enter (object and its parents), pointer down; release = pointer up, pointer
    /// click (when released on the pressed object), pointer exit. Each event goes to the first
    /// object, from the touched one up its parents, that has a handler (as in the engine), and there
    /// to every handler component: IPointer*Handler scripts, Button (onClick when interactable),
    /// Toggle (flips isOn when interactable), EventTrigger entries.
    /// </summary>
    public static class UIInput
    {
        /// <summary>Set by the host: whether the pointer is over a UI object (EventSystem.IsPointerOverGameObject).</summary>
        public static bool pointerOverUI;

        static readonly Dictionary<GameObject, PointerEventData> pressed = new Dictionary<GameObject, PointerEventData>();

        /// <summary>Pointer down, up and click on the object. False if nothing on it took any of them.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool took = Down(go);
            took |= Up(go);
            return took;
        }

        /// <summary>Pointer enter and down on the object (the start of the host's hold).</summary>
        public static void PointerDown(GameObject go)
        {
            Down(go);
        }

        /// <summary>Moves the pointer pressed on the object by delta (a drag).</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (go != null && pressed.TryGetValue(go, out PointerEventData data)) { data.position += delta; data.delta = delta; }
        }

        /// <summary>Pointer up, click (if it was pressed by PointerDown) and exit on the object.</summary>
        public static void PointerUp(GameObject go)
        {
            Up(go);
        }

        /// <summary>Sets an InputField's text and ends the edit (onEndEdit). False if the object has no active InputField.</summary>
        public static bool Type(GameObject go, string text)
        {
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null || !field.IsActive() || !field.IsInteractable()) return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        /// <summary>Sets a Slider's value (clamped; onValueChanged when it changes). False if the object has no active Slider.</summary>
        public static bool Slide(GameObject go, float value)
        {
            Slider slider = go != null ? go.GetComponent<Slider>() : null;
            if (slider == null || !slider.IsActive() || !slider.IsInteractable()) return false;
            slider.value = value;
            return true;
        }

        static PointerEventData NewData(GameObject go)
        {
            var data = new PointerEventData(EventSystem.Find());
            data.position = go.transform.position;
            data.pressPosition = data.position;
            data.button = PointerEventData.InputButton.Left;
            data.pointerId = 0;
            return data;
        }

        static bool Down(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            PointerEventData data = NewData(go);
            pressed[go] = data;

            Enter(go, data);

            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.pressPosition = data.position;
            data.clickTime = Time.unscaledTime;

            EventSystem es = EventSystem.Find();
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, data);
            }

            GameObject handler = ExecuteEvents.GetEventHandler<IPointerDownHandler>(go);
            bool took = Takes(handler, EventTriggerType.PointerDown);
            ExecuteEvents.Execute(handler, data, ExecuteEvents.pointerDownHandler);
            if (handler == null) handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = handler;
            data.rawPointerPress = go;
            return took;
        }

        static bool Up(GameObject go)
        {
            if (go == null) return false;
            if (!pressed.TryGetValue(go, out PointerEventData data))
            {
                data = NewData(go);
                data.pointerPress = ExecuteEvents.GetEventHandler<IPointerDownHandler>(go);
                data.eligibleForClick = false;
            }
            pressed.Remove(go);

            bool took = false;
            GameObject upHandler = data.pointerPress;
            if (upHandler != null && upHandler.activeInHierarchy && ExecuteEvents.CanHandleEvent<IPointerUpHandler>(upHandler))
            {
                took |= Takes(upHandler, EventTriggerType.PointerUp);
                ExecuteEvents.Execute(upHandler, data, ExecuteEvents.pointerUpHandler);
            }

            GameObject clickHandler = go.activeInHierarchy ? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) : null;
            if (data.eligibleForClick && clickHandler != null && clickHandler == data.pointerPress)
            {
                data.clickCount = 1;
                data.clickTime = Time.unscaledTime;
                took |= Takes(clickHandler, EventTriggerType.PointerClick);
                ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            }

            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;

            Exit(go, data);
            return took;
        }

        static void Enter(GameObject go, PointerEventData data)
        {
            data.pointerEnter = go;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        static void Exit(GameObject go, PointerEventData data)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            data.pointerEnter = null;
        }

        /// <summary>
        /// Whether something on the object acts on the event: a script handler, an EventTrigger entry
        /// for it, or (for a click) an interactable Button or Toggle. A Selectable's own press
        /// handling (its looks) does not count.
        /// </summary>
        static bool Takes(GameObject handlerObject, EventTriggerType id)
        {
            if (handlerObject == null) return false;
            foreach (Component c in handlerObject.GetComponents<Component>())
            {
                if (!(c is IEventSystemHandler)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                if (!HandlesInterface(c, id)) continue;
                if (c is EventTrigger trigger)
                {
                    if (trigger.Handles(id)) return true;
                }
                else if (c is Selectable s)
                {
                    if (id == EventTriggerType.PointerClick && (s is Button || s is Toggle) && s.IsInteractable()) return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        static bool HandlesInterface(Component c, EventTriggerType id)
        {
            switch (id)
            {
                case EventTriggerType.PointerDown: return c is IPointerDownHandler;
                case EventTriggerType.PointerUp: return c is IPointerUpHandler;
                case EventTriggerType.PointerClick: return c is IPointerClickHandler;
                default: return false;
            }
        }
    }
}
