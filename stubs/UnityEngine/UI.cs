// A plain stand-in for the Unity engine (not Unity itself): the UI components and events that the
// scripts use. Nothing is drawn; the host invokes a button's onClick for a click.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke() { _listeners.ForEach(call => call()); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = string.Empty; }
	public class Image : MonoBehaviour { public Sprite sprite; }
	public class Button : MonoBehaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
	public class Slider : MonoBehaviour { public float value; }
}
