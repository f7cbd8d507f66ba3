/*
 * Holds fixed notification title and body text; the pause handler only checks
 * scr_Perm.pushnotstart and takes no further action.
 */
using UnityEngine;

public class scr_Notification : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {   
            if (scr_Perm.pushnotstart == false)
            {
                return;
            }
        }
    }

    private string title = "Clean the Beach!";
    private string content = "Clean the Beach and get rewarded!";
}
