// Stand-in for the Unity engine (UnityEngine.UI, TMPro, UnityEngine.SceneManagement): what the scripts and host call.
using System;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        // Set by the host: builds the named scene.
        public static Action<string> builder;
        static string loaded;

        public static Scene GetActiveScene() => new(loaded);

        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            loaded = sceneName;
            builder(sceneName);
        }
    }
}
