// Stand-in for the engine's UI event system: the selected object with OnSelect/OnDeselect, and each
// frame the keyboard/pad input module's work (Submit, Cancel, moving the selection between selectables).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity's BaseEventData keeps it and reads the
        /// selected object and the input module through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        // Enabled event systems, the most recently enabled first.
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        static EventSystem() { Engine.ResetSubsystems += () => enabledSystems.Clear(); }

        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(s => s == null || s.gameObject == null || !s.isActiveAndEnabled);
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
        }

        GameObject selected;
        bool selecting, processing;
        int changedByScriptFrame = -1;
        float lastHorizontal, lastVertical;

        // When false, no Submit, Cancel or move is sent (the scripts do all menu input themselves).
        public bool sendNavigationEvents = true;

        public GameObject currentSelectedGameObject => selected;

        void OnEnable() { enabledSystems.Remove(this); enabledSystems.Insert(0, this); }
        void OnDisable() => enabledSystems.Remove(this);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            if (selected == this.selected) return;
            selecting = true;
            try
            {
                if (!processing) changedByScriptFrame = Time.frameCount;
                Send<IDeselectHandler>(this.selected, h => h.OnDeselect(pointer));
                this.selected = selected;
                Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally { selecting = false; }
        }

        // Calls the handlers of that kind on the object's live components.
        static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null) return;
            foreach (var h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
        }

        protected internal override void EngineUpdate()
        {
            float h = Input.GetAxisRaw("Horizontal"), v = Input.GetAxisRaw("Vertical");
            // A held axis moves the selection only once, on the frame it leaves zero; Unity's
            // StandaloneInputModule keeps repeating the move after a delay while the axis stays
            // held.
            bool hNew = lastHorizontal == 0f && h != 0f, vNew = lastVertical == 0f && v != 0f;
            lastHorizontal = h; lastVertical = v;
            // Only the current event system works; a selection a script changed earlier this frame
            // means the scripts have already handled this frame's menu input.
            if (current != this || !sendNavigationEvents || changedByScriptFrame == Time.frameCount) return;

            var move = Vector2.zero;
            if (Input.GetKeyDown(KeyCode.LeftArrow)) move = Vector2.left;
            else if (Input.GetKeyDown(KeyCode.RightArrow)) move = Vector2.right;
            else if (Input.GetKeyDown(KeyCode.UpArrow)) move = Vector2.up;
            else if (Input.GetKeyDown(KeyCode.DownArrow)) move = Vector2.down;
            else if (hNew && (!vNew || Mathf.Abs(h) >= Mathf.Abs(v))) move = new Vector2(h > 0f ? 1f : -1f, 0f);
            else if (vNew) move = new Vector2(0f, v > 0f ? 1f : -1f);

            processing = true;
            try
            {
                var data = new BaseEventData(this);
                if (move != Vector2.zero && selected != null)
                {
                    var from = selected.GetComponent<Selectable>();
                    var next = from != null && from.isActiveAndEnabled ? from.Neighbour(move) : null;
                    if (next != null && next.isActiveAndEnabled) SetSelectedGameObject(next.gameObject, data);
                }
                if (Input.GetButtonDown("Submit")) Send<ISubmitHandler>(selected, s => s.OnSubmit(data));
                if (Input.GetButtonDown("Cancel")) Send<ICancelHandler>(selected, c => c.OnCancel(data));
            }
            finally { processing = false; }
        }
    }
}
