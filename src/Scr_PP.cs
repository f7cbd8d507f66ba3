using UnityEngine;

public class Scr_PP : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Accept runs on Start, so the panel hides and acceptance is saved at once.
        Accept();

    }
    public void Accept()
    {
        gameObject.SetActive(false);
        scr_Perm.accept = true;
        scr_Perm.Save();
    }
    public void PrivacyPolicy()
    {
    }
}
