// Stand-in for the Unity engine's UI, events and event system. With no layout there is no UI
// under a point, so the event system's raycasts find nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material ownMaterial;

        public Material material { get { return ownMaterial ?? (ownMaterial = new Material(name)); } set { ownMaterial = value; } }
        public Transform rectTransform { get { return transform; } }

        protected virtual void Start()
        {
        }

        internal override Component Copy()
        {
            Graphic copy = (Graphic)base.Copy();
            copy.ownMaterial = null;
            return copy;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ColorBlock colors;
        /// <summary>
        /// Nothing here handles pointer input, so onClick runs only when something calls its
        /// Invoke, and interactable is not checked, whereas Unity's Button fires it on a click and
        /// only while interactable.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject;

        void OnEnable()
        {
            current = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
