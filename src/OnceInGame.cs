/*
 * Uses the PlayerPrefs key DIYICI as a marker. On a run without the key, the logo shows at full
 * size with the level bar hidden; otherwise the logo is shrunk and tinted and the bar is shown.
 */
using UnityEngine;

public class OnceInGame : MonoBehaviour
{
    public GameObject Logo;
    public GameObject LevelBar;
    public Color color1;
    void Start()
    {
        LevelBar = GameObject.Find("obj_gridLevel");
        if (PlayerPrefs.HasKey("DIYICI"))
        {
            Debug.Log("不是第一次");
            Logo.transform.localScale = new Vector3(0.7f, 0.7f, 0.8f);
            Logo.GetComponent<UnityEngine.UI.Image>().color = color1;
            LevelBar.SetActive(true);
        }
        else
        {
            Logo.SetActive(true);
            LevelBar.SetActive(false);
            Debug.Log("是第一次");
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK.ShowAD(ADType.互推更多游戏图标);

            PlayerPrefs.DeleteKey("DIYICI");
        }

    }
    void LateUpdate()
    {
        // The key is written every frame, so it exists from the first frame on. Escape deletes it,
        // but the next LateUpdate sets it again.
        PlayerPrefs.SetInt("DIYICI",10);
    }
}
