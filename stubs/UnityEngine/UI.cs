// Stands in for the Unity engine's UI: UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events and UnityEngine.SceneManagement.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void RemoveAllListeners() { listeners.Clear(); }

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public string sortingLayerName;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static int current = -1;

		// the scene the host registered under that index is loaded at the start of the next frame
		public static void LoadSceneAsync(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		public void SetNativeSize() { }

		public Rect GetPixelAdjustedRect() { return rectTransform.rect; }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		string value = "";

		// as in Unity, null is kept as ""
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();

		public virtual void OnPointerDown(PointerEventData eventData) { }

		public virtual void OnPointerEnter(PointerEventData eventData) { }

		// a press: onClick runs when the button is active and interactable
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
			{
				onClick.Invoke();
			}
		}
	}

	// horizontalNormalizedPosition follows the content's localPosition: 0 with the content's left edge at the
	// view's left edge, 1 with its right edge at the view's right edge
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool horizontal = true;

		float Range
		{
			get
			{
				float range = content.rect.width * content.localScale.x - ((RectTransform)transform).rect.width;
				return range > 0 ? range : 1;
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return -content.localPosition.x / Range; }
			set { content.localPosition = new Vector3(-value * Range, content.localPosition.y, content.localPosition.z); }
		}

		// at the end of each frame the content is as wide as its active children in a row, as the scene's
		// layout group and size fitter make it (a change reaches OnRectTransformDimensionsChange)
		internal static void LayoutContents()
		{
			foreach (ScrollRect scroll in Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<ScrollRect>()).ToList())
			{
				RectTransform content = scroll.content;
				if (content != null && content.childCount > 0)
				{
					float width = content.children.Where(c => c.gameObject.activeSelf).Sum(c => c is RectTransform r ? r.sizeDelta.x : 0);
					content.sizeDelta = new Vector2(width, content.sizeDelta.y);
				}
			}
		}
	}

	public class GraphicRaycaster : MonoBehaviour { }

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth;
		public float minHeight;
	}
}
