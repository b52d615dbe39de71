// Stand-in for Unity's UI (UnityEngine.UI Text, Image, Button and their bases, Canvas,
// UnityEngine.Events UnityEvent, UnityEngine.EventSystems EventSystem, and the editor's
// UnityEditor.Events UnityEventTools): a plain replacement so the game's scripts run without the
// engine. Nothing is drawn; the host clicks a button by invoking its onClick, and says whether the
// pointer is over UI with Host.PointerOverUI.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	// Persistent calls (wired in the scene) run first and stay when a script removes its own.
	public class UnityEvent {
		internal List<UnityAction> persistent = new List<UnityAction>();
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() {
			foreach (UnityAction a in persistent.ToArray()) a();
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEditor.Events {
	using UnityEngine.Events;

	public static class UnityEventTools {
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.persistent.Add(call); }
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour {
		// The first enabled EventSystem of an active object.
		public static EventSystem current {
			get {
				foreach (GameObject g in GameObject.registry)
					if (g.activeInHierarchy) {
						EventSystem e = g.GetComponent<EventSystem>();
						if (e != null && e.enabled) return e;
					}
				return null;
			}
		}
		public bool IsPointerOverGameObject() { return Host.PointerOverUI; }
	}
}

namespace UnityEngine {
	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class GraphicRaycaster : UIBehaviour { }

	public class Graphic : UIBehaviour {
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
		[System.NonSerialized] Sprite over;
		// The override when there is one, else the sprite.
		public Sprite overrideSprite { get { return over != null ? over : sprite; } set { over = value; } }
	}

	public class Selectable : UIBehaviour {
		public bool interactable = true;
		public Graphic targetGraphic;
		// As the editor does when the component is added, the object's own Graphic is the target
		// until one is set.
		public Image image {
			get { return (targetGraphic != null ? targetGraphic : GetComponent<Graphic>()) as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
