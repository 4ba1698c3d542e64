// Stand-in for Unity's UI and event system: graphics keep their colour, text, sprite and fill;
// buttons and event triggers keep their listeners for the host to invoke when it taps or presses.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener wired in the scene, as the inspector would: kept and cloned with its object.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> runtimeCalls = new List<Delegate>();

        /// <summary>Stand-in for a listener set in the inspector (a public method without arguments).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent()
        {
            foreach (var call in persistentCalls.ToArray())
                if (call.target)
                    call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(call.target, null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtimeCalls.Add(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in runtimeCalls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtimeCalls.Add(call); }

        public void Invoke(T0 arg)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in runtimeCalls.ToArray()) call(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>Lays its active children out on a grid of cells, centred, row by row.</summary>
    public sealed class GridLayoutGroup : MonoBehaviour
    {
        public Vector3 cellSize = new Vector3(100, 100, 0);
        public int constraintCount = 1;

        /// <summary>
        /// Sets each child's localPosition every LateUpdate, centred on the parent with no spacing
        /// or padding; Unity's grid places RectTransforms by its start corner, alignment, spacing
        /// and padding.
        /// </summary>
        void LateUpdate()
        {
            var cells = new List<Transform>();
            foreach (var child in transform.children)
                if (child.gameObject.activeSelf) cells.Add(child);
            int rows = (cells.Count + constraintCount - 1) / constraintCount;
            for (int i = 0; i < cells.Count; i++)
            {
                int column = i % constraintCount, row = i / constraintCount;
                int inRow = row == rows - 1 ? cells.Count - row * constraintCount : constraintCount;
                cells[i].localPosition = new Vector3((column - (inRow - 1) / 2f) * cellSize.x, ((rows - 1) / 2f - row) * cellSize.y, 0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerDown, PointerUp }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
