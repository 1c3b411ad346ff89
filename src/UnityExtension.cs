/*
 * Adds helpers that toggle a component's GameObject and set Image or Text colors from floats,
 * packed integers or HTML color strings.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UnityExtension
{
	//减少获取激活状态的GetComponent次数，避免性能浪费
	public static void SetActive<T>(this T component, bool value) where T : MonoBehaviour
	{
		// Unity's overloaded null check also matches destroyed components, so calls on those
		// return without effect.
		if (null == component)
			return;

		GameObject gameObject = component.gameObject;

	    if (gameObject.activeSelf != value)
	    {
	        gameObject.SetActive(value);
	    }
	}

    public static void SetColor(this Image target, float red, float green, float blue, float? alpha = null)
    {
        // A null alpha keeps the current alpha, so only the RGB channels change.
        target.color = new Color(red, green, blue, alpha ?? target.color.a);
    }

    public static void SetColor(this Image target, int color, int? alpha = null)
    {
        // Unpacks 0xRRGGBB: 0xFF8000 gives red 1, green 128/255 (about 0.502) and blue 0. Bits
        // above the low 24 are ignored, and alpha, when given, is on a 0 to 255 scale.
        target.SetColor((color >> 16 & 0xFF) / 255f, (color >> 8 & 0xFF) / 255f, (color & 0xFF) / 255f,
            (alpha != null) ? (alpha.Value / 255f) : (float?) null);
    }

    public static void SetColor(this Image target, string htmlColor)
    {
        Color color;
        // A string that fails to parse leaves the color unchanged.
        if (ColorUtility.TryParseHtmlString(htmlColor, out color))
        {
            target.color = color;
        }
    }

    public static void SetColor(this Text target, float red, float green, float blue, float? alpha = null)
    {
        target.color = new Color(red, green, blue, alpha ?? target.color.a);
    }

    public static void SetColor(this Text target, string htmlColor)
    {
        Color color;
        if (ColorUtility.TryParseHtmlString(htmlColor, out color))
        {
            target.color = color;
        }
    }

    public static void SetColor(this Text target, int color, int? alpha = null)
    {
        target.SetColor((color >> 16 & 0xFF) / 255f, (color >> 8 & 0xFF) / 255f, (color & 0xFF) / 255f,
            (alpha != null) ? (alpha.Value / 255f) : (float?) null);
    }
}
