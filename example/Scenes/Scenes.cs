// The scene builders: one method a game, named after the script that starts it, building in code
// the objects a Unity scene would hold, with their inspector values. Shared helpers live here.
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>An object at a local position under parent; missing art is a blank SpriteRenderer.</summary>
        static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool sprite = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y);
            if (sprite)
                go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>A clickable object: a sprite with a box collider of the given size.</summary>
        static GameObject Button(string name, GameObject parent, float x, float y, float width = 1.5f, float height = 1.5f)
        {
            var go = Make(name, parent, x, y);
            go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            return go;
        }

        static T With<T>(this GameObject go) where T : Component => go.AddComponent<T>();

        static Camera MainCamera()
        {
            var go = Make("Main Camera", sprite: false);
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            return go.AddComponent<Camera>();
        }

        /// <summary>The main camera, and the game's own object holding its script, named after it.</summary>
        static T Game<T>() where T : MonoBehaviour
        {
            MainCamera();
            return Make(typeof(T).Name, sprite: false).With<T>();
        }

        static LifeHUD Lives()
        {
            var hud = Make("Lives", null, -7, 4, sprite: false).With<LifeHUD>();
            hud.lifeIcons = Enumerable.Range(1, 3).Select(i => Make("Life" + i, hud.gameObject, i * 0.6f, 0)).ToArray();
            return hud;
        }

        /// <summary>A voice or effect clip: its name is what the speaker prints.</summary>
        static AudioClip Clip(string name, float seconds = 0.5f) =>
            AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

        static AudioClip[] Clips(params string[] names) => names.Select(n => Clip(n, 1f)).ToArray();

        /// <summary>Marks the root as a prefab asset and returns its T.</summary>
        static T Prefab<T>(this T component) where T : Component
        {
            Engine.MarkPrefab(component.gameObject);
            return component;
        }

        /// <summary>A prefab particle effect that lives for duration seconds, then cleans itself up.</summary>
        static ParticleSystemCleaner Effect(string name, float duration = 0.5f)
        {
            var go = Make(name, sprite: false);
            var particles = go.AddComponent<ParticleSystem>().main;
            particles.duration = duration;
            return go.With<ParticleSystemCleaner>().Prefab();
        }

        /// <summary>
        /// An ObjectSequence (or subclass) whose children are new sprites with these names, the first one
        /// shown.
        /// </summary>
        static T Sequence<T>(string name, GameObject parent, float x, float y, params string[] childNames) where T : ObjectSequence
        {
            var sequence = Make(name, parent, x, y, sprite: false).With<T>();
            sequence.children = childNames.Select(n => Make(n, sequence.gameObject)).ToArray();
            sequence.setCurrentChildIndex(0);
            return sequence;
        }

        static ObjectSequence Sequence(string name, GameObject parent, float x, float y, params string[] childNames) =>
            Sequence<ObjectSequence>(name, parent, x, y, childNames);
    }
}
