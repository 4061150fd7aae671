// Stand-in for the Unity engine: built-in components (canvas, camera, renderer, audio) and assets (not Unity's code).
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.live && !go.Dead && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>Screen and world coordinates are the same in the stand-in.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints "[Audio] clip name".</summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[Audio] " + (clip == null ? "(none)" : clip.name));
    }

    /// <summary>Blank asset named after its file.</summary>
    public class Sprite : Object { }

    /// <summary>Blank asset named after its file.</summary>
    public class Font : Object { }

    /// <summary>Blank asset named after its file.</summary>
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }
}
