/*
 * Deactivates its own GameObject when ReadyToHide is called.
 */
using UnityEngine;

public class MyReady : MonoBehaviour
{
    public void ReadyToHide() 
    {
        gameObject.SetActive(false);
    }
}
