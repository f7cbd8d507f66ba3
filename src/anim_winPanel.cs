using UnityEngine;
using UnityEngine.UI;

public class anim_winPanel : MonoBehaviour
{
    public bool win;
   float f;

    Color c;
    Image i;
    public GameObject obj_NoThanks;
    public GameObject Restart_bt;

    bool shown;
    


    void Start()
    {
        Restart_bt.SetActive(false);
    }
    void OnEnable()
    {
    }

    /// <summary>
    /// shown makes this run once per enable, and OnDisable clears it. On a win the no-thanks
    /// button appears after 4 s.
    /// </summary>
    void LateUpdate()
    {
        if (!shown)
        {
            shown = true;
            if (win)
            {
                SDK.ShowAD(ADType.获胜横幅);
                Invoke("nothanks", 4);
            }
            else
            {
                SDK.ShowAD(ADType.东西);
            }

        }
        
    }


    void OnDisable()
    {
        shown = false;
    }

    public void nothanks()
    {
        obj_NoThanks.SetActive(true);
    }

    


}
