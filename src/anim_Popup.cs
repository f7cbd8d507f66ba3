/*
 * Pop-in effect: each time the object is enabled, it grows from zero to 1.2 at 7.5 units per
 * second, then settles back to 1 at half that rate.
 */
using UnityEngine;

public class anim_Popup : MonoBehaviour
{
	private Transform tr;
	private bool up, down;


	private void Awake()
	{
		tr = transform;
	}

	void OnEnable()
	{
		transform.localScale = Vector3.zero;
		up = true;
	}

	void Update()
	{
		if (up)
		{
			transform.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one * 1.2f, Time.deltaTime * 7.5f);
			if (transform.localScale == Vector3.one * 1.2f) { up = false; down = true; }
		}
		if (down)
		{
			transform.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, Time.deltaTime * 3.75f);
			if (transform.localScale == Vector3.one) down = false;
		}
	}
}
