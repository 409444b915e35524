// Stands in for UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.UI (Graphic, Image,
// Text, Selectable, Button, GridLayoutGroup): state only, the driver reads and clicks it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A list of listeners; an exception in one is logged and the rest still run.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>The copy a cloned Button gets: same listeners, its own list.</summary>
        internal UnityEvent Copy()
        {
            UnityEvent copy = new UnityEvent();
            copy.calls.AddRange(calls);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}
