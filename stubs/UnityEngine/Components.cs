// Stands in for the engine's display parts the scripts touch, as state only (nothing is drawn):
// Sprite, Camera, ParticleSystem, LineRenderer, Animation, Animator, Resources (blank placeholders),
// and GUI / GUIStyle (GUI.Label records its text in Engine.GuiLabels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder picture named after the art it stands for.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>An orthographic camera of the screen's aspect; Camera.main is the first active one.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Any live camera counts here, taking the first in the engine's list; Unity's
            // Camera.main only returns an enabled camera tagged MainCamera.
            get
            {
                foreach (Component c in Engine.components)
                {
                    if (c is Camera cam && c.live)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored here; Unity maps through the camera's full
            // transform.
            float aspect = (float)Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                centre.y + (position.y - 0.5f) * 2 * orthographicSize, centre.z + position.z);
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        /// <summary>
        /// isPlaying stays true until Stop here; Unity stops a non-looping system by itself once it
        /// runs out.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop(bool withChildren = true)
        {
            SetPlaying(false, withChildren);
        }

        void SetPlaying(bool value, bool withChildren)
        {
            playing = value;
            if (withChildren)
            {
                foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                {
                    ps.playing = value;
                }
            }
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] string current;

        public bool isPlaying { get { return current != null; } }

        /// <summary>
        /// Any name plays and stays playing here; Unity returns false for a missing clip and stops
        /// at the clip's end.
        /// </summary>
        public bool Play(string animation)
        {
            current = animation;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    /// <summary>Art and sound are blank placeholders named after the path's last part, one per path and type.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("Sound") ? typeof(AudioClip) : typeof(Sprite));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (!cache.TryGetValue(key, out Object found))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                found = systemTypeInstance == typeof(AudioClip) ? new AudioClip(name) : (Object)new Sprite(name);
                cache[key] = found;
            }
            return found;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.GuiLabels.Add(text);
        }
    }
}
