// Stand-in for Unity's UI packages that the game's scripts use: UnityEngine.UI (Image, Button),
// UnityEngine.Events, TextMeshPro's TMPro.TextMeshProUGUI, the event system's drag handlers, and
// UnityEngine.SceneManagement, whose scenes the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        public Image image => GetComponent<Image>();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        /// <summary>The name of the scene loaded last.</summary>
        public static string active { get; private set; }

        public static event Action sceneLoaded;

        /// <summary>The host registers each scene with the code that makes its objects.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.Log($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = name;
        }

        /// <summary>At the start of a frame: removes the scene before, but what DontDestroyOnLoad keeps, then makes the new one.</summary>
        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject go in GameObject.live.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
            {
                Object.Destroy(go);
            }
            active = pending;
            pending = null;
            scenes[active]();
            sceneLoaded?.Invoke();
        }
    }
}
