// Stands in for the NGUI menu kit: the widgets, tweens and selection that the game's menus use.
// It draws and animates nothing; labels and sprites only keep their text, sprite and colour.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1.0f;
}

public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public bool forward = true;

	public void Play(bool playForward)
	{
		forward = playForward;
	}

	// Sent as a message with no value by the HUD.
	public void Play()
	{
		Play(true);
	}

	public void Reset()
	{
		forward = true;
	}
}

public class UICamera : MonoBehaviour
{
	static GameObject selected;

	// Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			GameObject old = selected;
			selected = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
