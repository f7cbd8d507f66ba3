/*
 * When the camera aspect, floored to one decimal, is at most 0.5 (any aspect below 0.6, including
 * 9:16), scales the local position by 720/width × height/1280. For example, 1080×2340 gives about
 * 1.22.
 */
using UnityEngine;

public class scr_Camera : MonoBehaviour
{
	
	void Start ()
	{
		if (Mathf.Floor(Camera.main.aspect*10)/10 <= Mathf.Floor(9f/16f*10)/10)
		{
			var scale = 720f / Screen.width * Screen.height / 1280f;
			transform.localPosition *= scale;
		}
	}
}
