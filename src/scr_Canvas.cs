/*
 * Makes the CanvasScaler match width (0) when the camera aspect floored to one decimal is at most
 * 0.5, that is below 0.6, and match height (1) on wider screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_Canvas : MonoBehaviour
{
	void Start ()
	{
		var obj = gameObject.GetComponent<CanvasScaler>();
		if (Mathf.Floor(Camera.main.aspect*10)/10 <= Mathf.Floor(9f/16f*10)/10)
		{
			obj.matchWidthOrHeight = 0F;
		}
		else
		{
			obj.matchWidthOrHeight = 1;
		}
	}
}
