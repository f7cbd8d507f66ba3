/*
 * Extends ScrollRect so a horizontal drag snaps the content to one of three pages. The pointer
 * positions at the start and end of a drag decide whether Lan moves one step, and Left, Right and
 * MoveLanTo change Lan directly. Every change to Lan is clamped to 0..2 and raises OnLanChange.
 * Move then starts a coroutine that eases content.anchoredPosition toward the fixed x offset for
 * that page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyScrollRect : ScrollRect // 需要使用ScrollRect类，所以引入命名空间
{

    private int _lan;

    public int Lan
    {
        get
        {
            return _lan;
        }
        // Clamps before raising the event, so listeners only ever see 0, 1 or 2. For example,
        // setting 5 stores 2, and OnLanChange fires even when the stored value did not change.
        set
        {
            _lan = value;
            if (_lan>2)
            {
                _lan = 2;
            }
            if (_lan<0)
            {
                _lan = 0;
            }
            OnLanChange?.Invoke(_lan);
        }
    }
    public float speed = 1000;
    public float yuzhi = 6;

    public event Action<int> OnLanChange;

    Vector2 dt1;
    Vector2 dt2;

    public override void OnBeginDrag(PointerEventData eventData) //开始拖拽事件
    {
        base.OnBeginDrag(eventData);//我上次写的时候这里忘了加，一直就只能拉出来不能拉回去，主要父类中对swipe进行了更改属性，这里是重置swipe属性的方法
        dt1 = eventData.position;
        // Stops any snap still in progress so it doesn't pull against the user's drag.
        StopAllCoroutines();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        dt2 = eventData.position;
        // Positive x means the finger moved left, which advances to the next page. For example,
        // start x 500 and end x 480 give 20, which is over the yuzhi of 6, so Lan goes up by one;
        // a shorter drag just re-snaps to the current page.
        Vector2 v1 = dt1 - dt2;
        StopAllCoroutines();
        if (Mathf.Abs(v1.x)<yuzhi)
        {
            Move();
        }
        else
        {
            if (v1.x > 0)
                Lan++;
            else
                Lan--;
            Move();
        }
    }
    public void Left()
    {
        Lan--;
        Move();
    }
    public void Right()
    {
        Lan++;
        Move();
    }
    public void MoveLanTo(int index)
    {
        Lan = index;
        Move();
    }
    private void Move()
    {
        StopAllCoroutines();
        switch (Lan)
        {
            default:
                break;
            case 0:
                StartCoroutine(MoveContent(new Vector2(20, 0)));
                break;
            case 1:
                StartCoroutine(MoveContent(new Vector2(-911, 0)));
                break;
            case 2:
                StartCoroutine(MoveContent(new Vector2(-1820, 0)));
                break;

        }
    }
    private IEnumerator MoveContent(Vector2 target)
    {
        while (Vector2.Distance(target, content.anchoredPosition) >= 0.05f)
        {

            // The Lerp factor is deltaTime*speed. With speed 1000 it exceeds 1 at normal frame
            // rates, and Vector2.Lerp clamps it, so the content reaches the target in a single
            // frame. The loop ends once the content is within 0.05 units.
            content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, target, Time.deltaTime * speed);
            yield return null;
        }
    }
}
