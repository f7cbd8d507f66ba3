/*
 * Spins the object about its local z axis at 12 degrees per second, decreasing z when bl_left is
 * set and increasing it otherwise.
 */
using UnityEngine;

public class anim_winshine : MonoBehaviour
{
	Transform tr;
	public bool bl_left;

	void Start ()
	{
		tr = transform;
	}
	
	void Update ()
	{
		if(bl_left)
			tr.localEulerAngles += Vector3.back*Time.deltaTime*12;
		else
			tr.localEulerAngles += Vector3.forward*Time.deltaTime*12;
	}
}
