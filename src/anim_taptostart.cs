/*
 * Pulses the scale endlessly between 1 and 1.05 at 0.5 units per second. Because up begins false,
 * the first move heads toward 1.
 */
using UnityEngine;

public class anim_taptostart : MonoBehaviour
{
	Transform tr;
	bool up;

	void Start () 
	{
		tr = transform;
	}
	
	void Update () 
	{
		if (up)
		{
			tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one * 1.05f, Time.deltaTime * 0.5f);
			if(tr.localScale == Vector3.one * 1.05f) { up = false; }
		}
		else
		{
			tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, Time.deltaTime * 0.5f);
			if (tr.localScale == Vector3.one) { up = true; }
		}
	}
}
