// Stand-in for NGUI: input delivery (UICamera, UIEventListener, EventDelegate) and the interactive controls (buttons, toggles, inputs, drags).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject current;
		public Vector2 pos;
	}

	public static MouseOrTouch currentTouch;
	static List<GameObject> mPressed = new List<GameObject>();

	// Sends an NGUI event message to the object, with currentTouch pointing at it meanwhile.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		MouseOrTouch prev = currentTouch;
		currentTouch = new MouseOrTouch();
		currentTouch.current = go;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		currentTouch = prev;
	}

	// NGUI's raycast passes over an object whose collider is disabled: a touch on it reaches nothing.
	static bool Untouchable(GameObject go)
	{
		foreach (Collider c in go.GetComponents<Collider>()) if (!c.enabled) return true;
		return false;
	}

	public static void Press(GameObject go, bool pressed)
	{
		if (go == null || (pressed && Untouchable(go))) return;
		if (pressed) { if (!mPressed.Contains(go)) mPressed.Add(go); }
		else mPressed.Remove(go);
		Notify(go, "OnPress", pressed);
	}

	public static void Click(GameObject go)
	{
		if (go == null || Untouchable(go)) return;
		Press(go, true);
		Press(go, false);
		Notify(go, "OnClick", null);
	}

	// A finger that presses go, carries it onto target and lets go there, as NGUI tells it: go gets
	// OnPress, OnDragStart, OnDrag (by the way from go to target), OnDragEnd and the release; target
	// gets OnDrop.
	public static void Drag(GameObject go, GameObject target)
	{
		if (go == null || target == null) return;
		Press(go, true);
		Notify(go, "OnDragStart", null);
		Vector3 way = target.transform.position - go.transform.position;
		Notify(go, "OnDrag", new Vector2(way.x, way.y));
		Notify(go, "OnDragEnd", null);
		Press(go, false);
		Notify(target, "OnDrop", go);
	}

	public static bool IsPressed(GameObject go)
	{
		return go != null && mPressed.Contains(go);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VoidDelegate onDragStart;
	public VoidDelegate onDragEnd;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i) if (copy[i] != null) copy[i].Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].mCallback == callback) return list[i];
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
	public string pressedSprite;
	public string disabledSprite;

	// Runs onClick when the button is enabled.
	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick() { if (enabled) value = !value; }
}

// Typing goes through value: it keeps the text and shows it on the field's label.
public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mValue;
		}
	}
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;

	// Moves the target with the touch (screen and world units are one here).
	void OnDrag(Vector2 delta)
	{
		if (target != null) target.position += new Vector3(delta.x, delta.y, 0f);
	}
}

public class UIDragScrollView : MonoBehaviour
{
}
