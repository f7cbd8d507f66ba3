/*
 * Toggles a settings panel from a button press and plays a short squash tween on the button
 * itself. Each click flips isOpenSetting and plays this object's child DOTweenAnimation one way,
 * and the first two siblings' animations the other way. Opening also shows a banner ad. While the
 * squash runs, the button accepts no clicks or raycasts; its OnComplete restores the button,
 * resets the scale and clears tweener. OnGameStart and OnGameOver disable and re-enable the
 * button, fetching it lazily if Awake has not set it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimation : MonoBehaviour
{
    public Vector3 defaultLocalScale;
    public Button button;
    private Tweener tweener;
    public bool isOpenSetting;

    // Use this for initialization
    void Awake()
    {
        // Captured once, so every press scales relative to the resting size and OnComplete can
        // snap back to it exactly.
        defaultLocalScale = transform.localScale;
        button = GetComponent<Button>();
    }

    void OnEnable()
    {
        if(tweener != null)
            transform.DOKill();
    }
    void OnUpdateWorldBuilder(int level)
    {
    }

    void OnGameStart()
    {
        if (button == null)
            button = GetComponent<Button>();
        if (button == null)
            return;
        button.interactable = false;
    }
    void OnGameOver()
    {
        if (button == null)
            button = GetComponent<Button>();
        if (button == null)
            return;
        button.interactable = true;
    }
    void SetInteractable()
    {
        if (button == null)
            button = GetComponent<Button>();
        if(button != null){
        button.interactable = true;
            if (button.image != null)
                button.image.raycastTarget = true;
        }
    }

    void SetNonInteractable()
    {
        if (button == null)
            button = GetComponent<Button>();
        if (button != null){
            button.interactable = false;
        if (button.image != null)
            button.image.raycastTarget = false;
        }
    }


    public void OnClicked()
    {
        if (isOpenSetting)
        {
            isOpenSetting = false;
            transform.GetComponentInChildren<DOTweenAnimation>().DOPlayBackwards();
            transform.parent.GetChild(0).GetComponentInChildren<DOTweenAnimation>().DOPlayForward();
            transform.parent.GetChild(1).GetComponentInChildren<DOTweenAnimation>().DOPlayForward();
        }
        else
        {
            isOpenSetting = true;
            SDK.ShowAD(ADType.Banner);
            transform.GetComponentInChildren<DOTweenAnimation>().DOPlayForward();
            transform.parent.GetChild(0).GetComponentInChildren<DOTweenAnimation>().DOPlayBackwards();
            transform.parent.GetChild(1).GetComponentInChildren<DOTweenAnimation>().DOPlayBackwards();
        }

            if (tweener != null)
                transform.DOKill();

        // Goes to 85% in 0.1 s, then Yoyo loops back over a second 0.1 s, so one press takes 0.2
        // s. SetUpdate(true) runs it on unscaled time, so it still plays while the game is paused.
        tweener = transform.DOScale(defaultLocalScale*0.85f,0.1f).SetUpdate(true).SetLoops(2, LoopType.Yoyo)
        .OnStart(() => {
            SetNonInteractable();
        }).OnUpdate(() => {
        }).OnComplete(() => {
            transform.GetComponentInChildren<DOTweenAnimation>().DOPause();
            SetInteractable();
            transform.localScale = defaultLocalScale;
            tweener = null;
        });
    }

}
