using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to make objects, panels and controls. Panels made here are
/// listed in `panels`, which `show` walks; the list starts again with each scene build.
/// </summary>
public static class Build
{
	public static List<GameObject> panels = new List<GameObject>();

	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// A panel that the code shows through its Animator's "isEnabled" (animated) or by SetActive.
	/// </summary>
	public static GameObject Panel(string name, Transform parent, bool animated, bool active)
	{
		GameObject go = Obj(name, parent);
		if (animated) {
			go.AddComponent<Animator>();
		}
		go.SetActive(active);
		panels.Add(go);
		return go;
	}

	public static Text Text(string name, Transform parent, string text)
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		Button b = Obj(name, parent).AddComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	public static Toggle Toggle(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Toggle>();
	}

	public static Slider Slider(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Slider>();
	}

	public static void Show(GameObject panel, bool shown)
	{
		panel.GetComponent<Animator>().SetBool("isEnabled", shown);
	}

	/// <summary>
	/// A new object at `position` with a box collider of `size` centred on it.
	/// </summary>
	public static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, string tag, bool trigger)
	{
		GameObject go = Obj(name, parent, position);
		if (tag != null) {
			go.tag = tag;
		}
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static Camera Camera(string name, Transform parent, Vector3 position)
	{
		return Obj(name, parent, position).AddComponent<Camera>();
	}
}
