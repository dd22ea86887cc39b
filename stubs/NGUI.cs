// Stand-in for the NGUI UI kit: widgets hold their values (no renderer draws them), clicks arrive as the
// OnClick message, grids lay out their children, and the tweens run over unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Left }

	public int width = 100;
	public int height = 100;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

// The size of a sprite in its atlas; without atlas art it is the sprite's own size.
public class UISpriteData
{
	public int width;
	public int height;
}

public class UISprite : UIWidget
{
	public string spriteName = "";

	float mFillAmount = 1f;
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Math.Max(0f, Math.Min(1f, value)); }
	}

	public UISpriteData GetAtlasSprite()
	{
		UISpriteData data = new UISpriteData();
		data.width = width;
		data.height = height;
		return data;
	}

	// Marks the sprite for redrawing; there is nothing to redraw here.
	public void Invalidate(bool includeChildren) { }
}

public class UITexture : UIWidget { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value
	{
		get { return mValue; }
		set { mValue = Math.Max(0f, Math.Min(1f, value)); }
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;
	string target;

	EventDelegate() { }

	// A callback wired in the inspector, "Object.Method": the method is sent to that object.
	public EventDelegate(string target) { this.target = target; }

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.callback == callback)
				return;
		EventDelegate ed = new EventDelegate();
		ed.callback = callback;
		list.Add(ed);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			if (d.callback != null) d.callback();
			else GameObject.Find(d.target.Substring(0, d.target.LastIndexOf('.'))).SendMessage(d.target.Substring(d.target.LastIndexOf('.') + 1), null);
	}
}

// Receives the OnClick message that a click on its object delivers.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

public class UIButton : MonoBehaviour
{
	string mNormalSprite;
	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; GetComponent<UISprite>().spriteName = value; }
	}
}

// Lays its active children out in cells, one line, in name order when sorting is Alphabetic.
public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }

	float cellWidth = 200f;
	public Sorting sorting = Sorting.None;
	public bool repositionNow = false;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in GetChildListEx())
			if (child.gameObject.activeSelf)
				list.Add(child);
		if (sorting == Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	// Every child, inactive ones too, in hierarchy order.
	public List<Transform> GetChildListEx()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			list.Add(transform.GetChild(i));
		return list;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			Vector3 p = list[i].localPosition;
			list[i].localPosition = new Vector3(cellWidth * i, 0f, p.z);
		}
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.Left;

	Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	// Scrolls back to where the view started.
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}
}

// Moves the scroll view that holds this grid so that a child sits at the view's centre.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public void CenterOn(Transform target)
	{
		UIScrollView view = GetComponentInParent<UIScrollView>();
		Transform mover = view != null ? view.transform : transform;
		Vector3 centre = mover.parent != null ? mover.parent.position : Vector3.zero;
		Vector3 offset = target.position - centre;
		mover.position -= new Vector3(offset.x, offset.y, 0f);
		if (onCenter != null)
			onCenter(target.gameObject);
	}
}

// Centres the scroll view on its object when the object is clicked (the carousel's items).
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null)
			center.CenterOn(transform);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	// The camera that draws the layer: one on an object of that layer, else the kit's own camera under
	// the UI Root, else the main camera.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera[] cams = UnityEngine.Object.FindObjectsOfType<Camera>();
		foreach (Camera cam in cams)
			if (cam.gameObject.layer == layer)
				return cam;
		foreach (Camera cam in cams)
			if (cam.GetComponentInParent<UIRoot>() != null)
				return cam;
		return Camera.main;
	}
}

// The kit's tweens: over `duration` seconds of unscaled time after `delay`, forward or back; at the end the
// tween turns itself off and runs onFinished. Turning it on (enabled) plays it. Nothing here gives them
// from/to values, so they move no property.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float delayLeft;
	bool started;
	int direction = 1;

	public void Play()
	{
		PlayForward();
	}

	public void PlayForward()
	{
		direction = 1;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = -1;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		started = false;
		factor = direction > 0 ? 0f : 1f;
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (!started)
		{
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			return;
		}
		factor = duration > 0f ? Math.Max(0f, Math.Min(1f, factor + direction * dt / duration)) : (direction > 0 ? 1f : 0f);
		if (factor == (direction > 0 ? 1f : 0f))
		{
			enabled = false;
			started = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenAlpha : UITweener { }

public class TweenPosition : UITweener { }

public class TweenRotation : UITweener { }

public class TweenScale : UITweener { }
