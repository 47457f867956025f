// Stand-in for the NGUI plug-in: a small working replacement with only the members the game calls.
// A tap is the host sending OnClick; a disabled UIButton or BoxCollider takes no tap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string mText = string.Empty;
	const int fontSize = 20;
	public int width;

	// The width grows with the text; colour codes such as [8dffff] and [-] take no room.
	public string text
	{
		get => mText;
		set
		{
			mText = value ?? string.Empty;
			width = Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", string.Empty).Length * fontSize;
		}
	}
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

/// <summary>The value stays within 0..1.</summary>
public class UISlider : MonoBehaviour
{
	float mValue;

	public float value
	{
		get => mValue;
		set => mValue = Math.Clamp(value, 0, 1);
	}
}

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>A tap sets the target active or inactive (state), as wired in the inspector.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() => target.SetActive(state);
}

/// <summary>After repositionNow is set, the next Update sorts the children by name and stacks them.</summary>
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	const float cellHeight = 60;

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		List<Transform> sorted = transform.children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		transform.children.Clear();
		transform.children.AddRange(sorted);
		for (int i = 0; i < sorted.Count; i++)
			sorted[i].localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

/// <summary>Setting value to another item calls the onChange handler.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public Action onChange;
	string mValue;

	public string value
	{
		get => mValue;
		set
		{
			if (mValue == value)
				return;
			mValue = value;
			onChange?.Invoke();
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

	void OnClick() => onClick?.Invoke(gameObject);
}
