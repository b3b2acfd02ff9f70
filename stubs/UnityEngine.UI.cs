// Stand-in for the game engine's UI toolkit (UnityEngine.UI, UnityEngine.EventSystems and
// UnityEngine.Events). The engine can't be had here and is not rebuilt: no renderer, no raycasts,
// only the components and members the plug-in calls, with plain behaviour. The host hands pointer
// events to an object with ExecuteEvents.ExecuteHierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void Invoke() { foreach (var listener in _listeners.ToList()) listener(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var listener in _listeners.ToList()) listener(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Camera pressEventCamera => null;
    }

    public static class ExecuteEvents
    {
        /// <summary>
        /// From the object up through its parents, finds the first active object with an enabled
        /// handler of the kind and calls every such handler on it; an exception is logged.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData eventData, Action<T, PointerEventData> callback)
            where T : IEventSystemHandler
        {
            if (!root.activeInHierarchy) return null;
            for (var t = root.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var handler in handlers)
                {
                    try { callback(handler, eventData); }
                    catch (Exception e) { Debug.LogError(e); }
                }
                return t.gameObject;
            }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple }

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public FontStyle fontStyle;

        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
            => new TextGenerationSettings { generationExtents = extents, pivot = rectTransform.pivot, fontSize = fontSize };
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { ColorTint }

        public Graphic targetGraphic;
        public Transition transition;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Raises onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal;
        public bool vertical;

        /// <summary>
        /// 1 shows the top of the content and 0 its bottom: the content moves so that its bottom
        /// edge lies at the view's bottom edge less that share of the content's hidden height.
        /// </summary>
        public float verticalNormalizedPosition
        {
            set
            {
                var view = (viewport ?? (RectTransform)transform).rect;
                var contentRect = content.rect;
                var contentBottom = content.localPosition.y + contentRect.min.y;
                var targetBottom = view.min.y - value * (contentRect.height - view.height);
                content.anchoredPosition += new Vector2(0, targetBottom - contentBottom);
            }
        }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight = -1;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        public FitMode verticalFit;
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        public float spacing;
        public bool childControlHeight = true;

        /// <summary>
        /// Stacks the active children from the top, full width, each at its preferred height; with a
        /// ContentSizeFitter set to PreferredSize, the group takes the height of the stack.
        /// </summary>
        private void Update()
        {
            float y = 0;
            int count = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rect)) continue;
                var height = childControlHeight ? Math.Max(0, child.GetComponent<LayoutElement>()?.preferredHeight ?? 0) : rect.rect.height;
                if (count++ > 0) y += spacing;
                rect.anchorMin = new Vector2(0, 1);
                rect.anchorMax = new Vector2(1, 1);
                rect.sizeDelta = new Vector2(0, height);
                rect.anchoredPosition = new Vector2(0, -y - height * (1 - rect.pivot.y));
                y += height;
            }
            var self = (RectTransform)transform;
            if (GetComponent<ContentSizeFitter>()?.verticalFit == ContentSizeFitter.FitMode.PreferredSize)
                self.sizeDelta = new Vector2(self.sizeDelta.x, y);
        }
    }

    public class CanvasScaler : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }
}
