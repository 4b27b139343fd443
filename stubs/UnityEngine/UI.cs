/*
 * Stand-in for Unity's UI, event system and audio mixer (headless: nothing is drawn): Text, Image,
 * Button with its onClick listeners, Toggle, Slider, Canvas, ScrollRect; an EventSystem whose
 * raycasts hit no UI; the pointer handler interfaces the host's down/up commands call; AudioMixer.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
		internal override Component CopyFor(GameObject owner)
		{
			Button b = (Button)base.CopyFor(owner);
			b.onClick = new ButtonClickedEvent();
			return b;
		}
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition = 1f;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		static EventSystem blank = new EventSystem();
		public static EventSystem current { get { return blank; } }
		/// <summary>Nothing is drawn here, so no UI element is ever hit.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
