/*
 * Writes m_PackageTitle into a scene object named "Text Package Title", if one exists. Opens
 * m_TargetURL when the asset-name button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GE_UIResponder : MonoBehaviour
{
    public string m_PackageTitle = "-";
    public string m_TargetURL = "www.unity3d.com";

    // Use this for initialization
    void Start()
    {
        GameObject txt_title = GameObject.Find("Text Package Title");
        if (txt_title != null)
        {
            txt_title.GetComponent<Text>().text = m_PackageTitle;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnButton_AssetName()
    {
        Application.OpenURL(m_TargetURL);
    }
}
