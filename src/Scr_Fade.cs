using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes for the menus: SetScene loads the scene with that build index.
/// </summary>
public class Scr_Fade : MonoBehaviour
{
    public static void SetScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
