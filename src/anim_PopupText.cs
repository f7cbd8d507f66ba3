/*
 * Each enable runs a one-shot cycle: grow from zero to one at 2 units per second, hold for 0.75 s
 * (1.25 s when bl_bonus is set), shrink to zero at four times the grow rate, then deactivate the
 * object.
 */
using UnityEngine;

public class anim_PopupText : MonoBehaviour
{

	float delta =0 ;
	bool bl_stay;
	bool bl_down;
	bool bl_up;
	public bool bl_bonus;


	void Update()
	{
		if(bl_up)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale,Vector3.one,Time.deltaTime*2);
			if(transform.localScale == Vector3.one)
			{
				bl_stay = true;
				bl_up =false;
			}
		}
		if(bl_stay)
		{
			delta+=Time.deltaTime;
			var diff = bl_bonus ? 1.25f : 0.75f;
			if(delta>= diff)
			{
				bl_down = true;
				bl_stay = false;
				delta= 0;
			}
		}
		if(bl_down)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale,Vector3.zero,Time.deltaTime*8);
			if(transform.localScale == Vector3.zero)
			{
				bl_down = false;
				gameObject.SetActive(false);
			}
		}
	}

	void OnEnable()
	{
		bl_up = true;
		transform.localScale = Vector3.zero;
	}
}
