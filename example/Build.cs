// Helpers the scene builders share: they make the objects and inspector settings that the Unity
// editor would have saved in the scene files (which are not in the repository).
using System;
using UnityEngine;

public static class Build
{
	// A new GameObject under parent (null: a root object), at a local position.
	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	// A new GameObject with component T, its inspector fields set by init. Inside a scene's build
	// Awake waits until the whole scene is made, as when Unity loads a saved scene.
	public static T Comp<T> (string name, Transform parent = null, Action<T> init = null) where T : Component
	{
		GameObject go = Obj (name, parent);
		return Add (go, init);
	}

	// Adds T to go, setting its fields first.
	public static T Add<T> (GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T> ();
		if (init != null)
			init (c);
		return c;
	}

	public static UILabel Label (string name, Transform parent, string text = "")
	{
		return Comp<UILabel> (name, parent, l => l.text = text);
	}

	// An NGUI button that sends functionName to target when clicked.
	public static GameObject Button (string name, Transform parent, GameObject target, string functionName)
	{
		return Comp<UIButtonMessage> (name, parent, b => { b.target = target; b.functionName = functionName; }).gameObject;
	}

	public static UICheckbox Checkbox (string name, Transform parent, GameObject receiver, string functionName)
	{
		return Comp<UICheckbox> (name, parent, c => { c.eventReceiver = receiver; c.functionName = functionName; });
	}
}
