/*
 * Stand-in for Unity's UI: events (UnityEngine.Events), the event system (UnityEngine.EventSystems),
 * the UI components (UnityEngine.UI), TextMesh Pro's text (TMPro) and scene loading
 * (UnityEngine.SceneManagement). Nothing is drawn: the host reads the components' state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    /// <summary>Holds runtime listeners only; Invoke calls those present when it starts.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void Awake()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual void Select()
        {
            if (EventSystem.current)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        string value = "";

        public OnValidateInput onValidateInput { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>Setting a new text sends onValueChanged, as Unity's does.</summary>
        public string text
        {
            get { return value; }
            set
            {
                value = value ?? "";
                if (this.value == value)
                    return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ActivateInputField()
        {
            Select();
        }

        /// <summary>What a user's typing does: selects the field, replaces its text character by character through onValidateInput, then ends the edit.</summary>
        internal void Type(string typed)
        {
            Select();
            text = "";
            foreach (char c in typed)
            {
                char added = onValidateInput != null ? onValidateInput(value, value.Length, c) : c;
                if (added != '\0')
                    text = value + added;
            }
            onEndEdit.Invoke(value);
        }
    }

    public class Canvas : UIBehaviour
    {
        public float scaleFactor { get; set; } = 1;

        /// <summary>Unity lays out the canvases here; the stand-in draws nothing.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(1920, 1080);

        protected virtual void Update()
        {
            HandleScaleWithScreenSize();
        }

        /// <summary>Scales the canvas between the width and the height ratio to the reference resolution.</summary>
        protected virtual void HandleScaleWithScreenSize()
        {
            Canvas canvas = GetComponent<Canvas>();
            float widthScale = Screen.width / referenceResolution.x;
            float heightScale = Screen.height / referenceResolution.y;
            if (canvas)
                canvas.scaleFactor = widthScale + (heightScale - widthScale) * matchWidthOrHeight;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>How each scene is built: registered by the host.</summary>
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;
        internal static string active;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        internal static void Build(string sceneName)
        {
            foreach (GameObject root in Engine.roots.ToList())
            {
                if (!root.keep)
                    Engine.DestroyNow(root);
            }
            active = sceneName;
            Engine.building++;
            try
            {
                scenes[sceneName]();
            }
            finally
            {
                Engine.building--;
            }
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null).ToList())
                Engine.AwakeTree(root);
        }
    }
}
