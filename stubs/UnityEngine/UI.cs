// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// the UI components and the pointer events that the start program sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        internal ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners) call(); }
        }
    }

    public class Slider : Behaviour
    {
        float current;
        /// <summary>
        /// Setting value here only clamps it to 0–1; Unity's slider clamps to its min and max, 0
        /// and 1 by default, and also fires onValueChanged.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
        public bool dragging;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
}
