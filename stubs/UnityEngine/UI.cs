// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events), event system,
// video player, WWW and social platforms: plain state that the game sets and reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) => listeners.Add(d);
        protected void Remove(Delegate d) => listeners.Remove(d);
        public void RemoveAllListeners() => listeners.Clear();
        public int GetListenerCount() => listeners.Count;
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToList()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        static EventSystem instance;

        /// <summary>
        /// Created on first use, so it is never null here, unlike Unity, where it is null when the
        /// scene has no EventSystem.
        /// </summary>
        public static EventSystem current => instance ?? (instance = new EventSystem());

        // No renderer: the pointer is over no UI element.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();

        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;

        public bool IsActive() => isActiveAndEnabled;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public FillMethod fillMethod;
        public bool fillClockwise = true;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// Falls back to the object's own Image when targetGraphic is not one, unlike Unity, which
        /// gives only targetGraphic as an Image.
        /// </summary>
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int selected;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return selected; }
            // Takes any value with no clamp to the options and no caption refresh, unlike Unity,
            // which clamps it to the option range and redraws the shown text.
            set { if (selected == value) return; selected = value; onValueChanged.Invoke(value); }
        }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> texts) => options.AddRange(texts.Select(t => new OptionData(t)));
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1f;
        public float horizontalNormalizedPosition;
        public bool vertical = true, horizontal;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class Outline : Shadow { }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    /// <summary>Reads a URL's file from a local folder (the environment variable WWW_DIR, else ./www):
    /// the file named by the URL's last path segment. Never the network.</summary>
    public class WWW : CustomYieldInstruction
    {
        public string url { get; }
        public string text { get; } = "";
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            this.url = url;
            string folder = Environment.GetEnvironmentVariable("WWW_DIR") ?? "www";
            string file = Path.Combine(folder, Path.GetFileName(new Uri(url).LocalPath));
            if (File.Exists(file))
            {
                bytes = File.ReadAllBytes(file);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            else error = "404 Not Found";
        }

        public override bool keepWaiting => false;
    }
}

namespace UnityEngine.Networking
{
    // The game imports this namespace and uses nothing from it.
    internal static class Unused { }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public Texture targetTexture;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>The leaderboard: keeps the scores reported to it; the user signs in at once.</summary>
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        public static readonly SocialPlatforms.ILocalUser localUser = new LocalUser();

        /// <summary>Every score reported, by leaderboard: (board, score).</summary>
        public static readonly List<(string board, long score)> ReportedScores = new List<(string, long)>();

        /// <summary>How many times the leaderboard was shown.</summary>
        public static int LeaderboardShown;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores.Add((board, score));
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI() => LeaderboardShown++;
    }
}
