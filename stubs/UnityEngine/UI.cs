// A stand-in for the Unity engine, written from its callers (src/, example/, tests/): the UI
// components, UnityEvent, and the scene load that the host hears to build the scene again.
using System;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event Action<int> sceneLoaded;

        /// <summary>
        /// Destroys every object of the scene, then lets the host build scene sceneBuildIndex.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var go in GameObject.scene.ToArray()) Object.Destroy(go);
            sceneLoaded?.Invoke(sceneBuildIndex);
        }
    }
}
