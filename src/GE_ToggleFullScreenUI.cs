/*
 * Drives a full-screen toggle button. At Start it records the screen size and, in a build, stays
 * active only on WebGL and desktop players. In the editor, a press disables the button and
 * activates its children. In a build, a press flips Screen.fullScreen and calls SetResolution.
 */
using UnityEngine;
using UnityEngine.UI;


public class GE_ToggleFullScreenUI : MonoBehaviour
{
    private int m_DefWidth;
    private int m_DefHeight;

    // Use this for initialization
    void Start()
    {
        // Captured once at Start, so the SetResolution call below reuses the size the player
        // started with.
        m_DefWidth = Screen.width;
        m_DefHeight = Screen.height;
        if (!Application.isEditor)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.LinuxPlayer)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
    }
    public void OnButton_ToggleFullScreen()
    {
        if (Application.isEditor)
        {
            if (gameObject.activeSelf)
            {
                gameObject.GetComponent<Button>().interactable = false;

                // Iterating a Transform visits only direct children, not deeper descendants.
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            Screen.fullScreen = !Screen.fullScreen;
            if (!Screen.fullScreen)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            }
            else
                Screen.SetResolution(m_DefWidth, m_DefHeight, false);
        }
    }
}
