using UnityEngine;

public class coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the sound call above still runs on a live
    /// object.
    /// </summary>
    public void destroythis()
    {
        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_coin);
        Destroy(gameObject);
    }

}
