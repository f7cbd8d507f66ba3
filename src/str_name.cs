/*
 * Swings a preview whose parent is named pan_Shop between y angles of -135 and -225 at a 45 degree
 * tilt, five seconds each way, by chaining DOTween completions.
 */
using UnityEngine;
using DG.Tweening;

public class str_name : MonoBehaviour {

    public string skinName;

	public Material mat_ps;

    void Start()
    {
        
        if (transform.parent.name=="pan_Shop")
        {
           Rotleft();
        }
    }

    public void Rotleft()
    {
        transform.DORotate(new Vector3(45, -135, 0), 5).SetAutoKill().OnComplete(Rotright);
    }
    public void Rotright()
    {
        transform.DORotate(new Vector3(45, -225, 0), 5).SetAutoKill().OnComplete(Rotleft);
    }
}
