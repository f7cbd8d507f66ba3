/*
 * Press feedback for a UI element: pointer down shrinks it to 0.75, and pointer up restores it and
 * invokes the methods UnityEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


public class anim_button : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{



    public UnityEvent methods;


    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 0.75f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        methods.Invoke();
    }

    private void OnEnable()
    {
        // Only an object named but_Map shows this ad, and it does so on every enable.
        if (name=="but_Map")
        {
            SDK.ShowAD(ADType.开始界面横道插屏);
        }
    }
}
