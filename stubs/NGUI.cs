// Stand-in for NGUI, the UI widget library: widgets only keep what the scripts set (nothing is drawn), and
// UICamera hands a click or press to the object hit, as NGUI does, from where UIButtonMessage sends it on.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width;
	public int height;
	public int depth;
	public float alpha { get; set; } = 1;
	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>
	/// Would size the widget to its art; the placeholder art has no size of its own.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	public bool useTouch = true;
	public bool useMouse = true;

	/// <summary>
	/// What the UI camera does when a touch lands on go: lastHit is its collider, and go gets the message.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		lastHit.collider = go.GetComponent<Collider>();
		go.SendMessage(funcName, obj);
	}
}

/// <summary>
/// Sends functionName to target when its button is clicked, pressed or released, as its trigger says.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) {
			target.SendMessage(functionName);
		}
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) {
			target.SendMessage(functionName);
		}
	}
}
