using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Small helpers so that each object of a scene or prefab is built in a line or two. Art is
    /// blank: sprites are named placeholders and clips are silent with a length.
    /// </summary>
    static class Build
    {
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// A world object at a local position.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A UI object (with a RectTransform) at an anchored position.
        /// </summary>
        public static GameObject UI(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A scene's main camera at the given size and distance z, post-processed with the
        /// project's profile and with the audio listener; then the scene's event system.
        /// </summary>
        public static GameObject MainCamera(float orthographicSize, float z)
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, z);
            cam.Add<Camera>(c => c.orthographicSize = orthographicSize);
            cam.Add<PostProcessingBehaviour>(p => p.profile = Project.postProcessing);
            cam.Add<AudioListener>();
            Obj("EventSystem").Add<EventSystem>();
            return cam;
        }

        public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            T c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            go.Add(set);
            return go;
        }

        public static Sprite Sprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s))
            {
                s = new Sprite(name);
                sprites[name] = s;
            }
            return s;
        }

        public static Sprite[] Sprites(string name, int count)
        {
            Sprite[] all = new Sprite[count];
            for (int i = 0; i < count; i++) all[i] = Sprite(name + "_" + i);
            return all;
        }

        public static AudioClip Clip(string name, float length = 1f)
        {
            return new AudioClip(name, length);
        }

        /// <summary>
        /// A UI text; with a translation id it gets a Translator that fills and re-translates it.
        /// </summary>
        public static Text Text(Transform parent, string name, string text = "", float x = 0, float y = 0, string translationID = null)
        {
            GameObject go = UI(name, parent, x, y);
            Text t = go.Add<Text>(c => c.text = text);
            if (translationID != null) go.Add<Translator>(c => c.translationID = translationID);
            return t;
        }

        public static Image Image(Transform parent, string name, float x = 0, float y = 0, bool active = true)
        {
            return UI(name, parent, x, y, active).Add<Image>(i => i.sprite = Sprite(name));
        }

        /// <summary>
        /// A button whose click calls target.method (a persistent listener, as the inspector
        /// wires it), with a label child.
        /// </summary>
        public static Button Button(Transform parent, string name, string translationID, float x, float y, UnityEngine.Object target = null, string method = null)
        {
            GameObject go = UI(name, parent, x, y);
            go.Add<Image>();
            Button b = go.Add<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method);
            Text(go.transform, "Text", "", 0, 0, translationID);
            return b;
        }

        /// <summary>
        /// A world text (TextMesh).
        /// </summary>
        public static TextMesh WorldText(Transform parent, string name, string text, float x = 0, float y = 0)
        {
            return Obj(name, parent, x, y).Add<TextMesh>(t => t.text = text);
        }

        public static SpriteRenderer SpriteObj(Transform parent, string name, float x = 0, float y = 0)
        {
            return Obj(name, parent, x, y).Add<SpriteRenderer>(r => r.sprite = Sprite(name));
        }

        /// <summary>
        /// Legacy animation with named clips of the given lengths; looping ones keep playing.
        /// </summary>
        public static Animation Animation(GameObject go, params (string name, float length)[] clips)
        {
            Animation a = go.Add<Animation>();
            foreach ((string name, float length) in clips) a.AddClip(new AnimationClip(name, length), name);
            return a;
        }

        /// <summary>
        /// A floor or wall: a solid box on the Default layer.
        /// </summary>
        public static GameObject Solid(string name, Transform parent, float x, float y, float width, float height)
        {
            return Obj(name, parent, x, y).With<BoxCollider2D>(b => b.size = new Vector2(width, height));
        }

        /// <summary>
        /// A one-way platform that fighters on layer 1 drop through.
        /// </summary>
        public static GameObject Platform(string name, Transform parent, float x, float y, float width)
        {
            GameObject p = Solid(name, parent, x, y, width, 0.3f);
            p.Add<PlatformEffector2D>(e => e.colliderMask = ~(1 << 1));
            return p;
        }
    }
}
