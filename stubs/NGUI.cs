// Stand-in for the NGUI widgets the menus use (NGUI cannot be had here): they keep their values;
// nothing is drawn.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	float fill = 1f;

	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UICamera : MonoBehaviour
{
	// The widget the last touch went to.
	public static GameObject selectedObject;
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
