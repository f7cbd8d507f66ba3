// What the engine's editor does when a scene is laid out: objects, their components and fields,
// prefabs and the methods picked for buttons. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    static class Make
    {
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var g = new GameObject(name, components);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }
        public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
        {
            var g = Obj(name, parent, components);
            g.transform.localPosition = localPosition;
            return g;
        }
        public static GameObject Ui(string name, Transform parent, params Type[] components) =>
            Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        public static Image Img(string name, Transform parent) => Ui(name, parent, typeof(Image)).GetComponent<Image>();
        public static Text Label(string name, Transform parent, string text = "")
        {
            var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }
        public static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
        {
            var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (target != null) b.onClick.AddPersistentCall(target, method, argument);
            return b;
        }
        public static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
        public static GameObject Off(GameObject g) { g.SetActive(false); return g; }
        public static GameObject Prefab(GameObject g) => EngineRuntime.KeepAsPrefab(g);
        public static Material Mat(string name) => new Material { name = name };
        public static Sprite Spr(string name) => new Sprite { name = name };
        public static Texture Tex(string name) => new Texture { name = name };
        public static Texture[] Texs(string name, int n) => Enumerable.Range(0, n).Select(i => Tex(name + i)).ToArray();
        public static Mesh Mesh(string name) => new Mesh { name = name };
        public static AudioClip Clip(string name) => new AudioClip { name = name };
        public static AudioSource Audio(GameObject g, string clip)
        {
            var a = g.AddComponent<AudioSource>();
            a.clip = Clip(clip);
            return a;
        }
        public static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
        {
            var b = g.AddComponent<BoxCollider>();
            b.center = center; b.size = size; b.isTrigger = trigger;
            return b;
        }
        public static MeshRenderer Renderer(GameObject g, Material m)
        {
            var r = g.AddComponent<MeshRenderer>();
            r.sharedMaterial = m;
            return r;
        }
    }
}
