// Stand-in for the engine's UI components (Text, Image, Button, Canvas, navigation between buttons),
// its UI assets (Font, TextAsset, Sprite) and UnityEvent. Nothing is drawn: state is kept to read back.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; }
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
        internal void CopyTo(UnityEvent other) => other.calls.AddRange(calls);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        // A null unless the object was made with a RectTransform: new GameObject(name, typeof(RectTransform)).
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public FontStyle fontStyle;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, selectedSprite, disabledSprite;
    }

    public struct Navigation
    {
        public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Navigation navigation = Navigation.defaultNavigation;
        public SpriteState spriteState;
        Image targetImage;
        // The graphic the button shows: the one assigned, else the Image on the same object.
        public Image image { get => targetImage != null ? targetImage : GetComponent<Image>(); set => targetImage = value; }

        public bool IsInteractable() => interactable;
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);

        // The selectable that a move in dir (a unit step: left, right, up or down) leads to, or null.
        internal Selectable Neighbour(Vector2 dir)
        {
            var nav = navigation;
            switch (nav.mode)
            {
                case Navigation.Mode.None: return null;
                case Navigation.Mode.Explicit:
                    return dir.x < 0 ? nav.selectOnLeft : dir.x > 0 ? nav.selectOnRight : dir.y > 0 ? nav.selectOnUp : nav.selectOnDown;
                case Navigation.Mode.Horizontal when dir.x == 0: return null;
                case Navigation.Mode.Vertical when dir.y == 0: return null;
            }
            // Automatic: among the other live, interactable selectables lying ahead in that direction,
            // the one that is closest and most in line (largest projection / squared distance).
            Selectable best = null;
            float bestScore = 0f;
            var here = transform.position;
            var d = new Vector3(dir.x, dir.y, 0f);
            foreach (var s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.isActiveAndEnabled || !s.interactable || s.navigation.mode == Navigation.Mode.None) continue;
                var to = s.transform.position - here;
                float ahead = Vector3.Dot(d, to);
                if (ahead <= 0f) continue;
                float score = ahead / to.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Submit from the event system (the Submit button pressed while this is selected) clicks it.
        public virtual void OnSubmit(BaseEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }

        protected internal override void OnCloned()
        {
            var own = new ButtonClickedEvent();
            onClick?.CopyTo(own);
            onClick = own;
        }
    }
}
