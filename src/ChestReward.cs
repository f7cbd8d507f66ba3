using UnityEngine;

/// <summary>
/// Declares no fields and does nothing; Start and Update are empty.
/// </summary>
public class ChestReward : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
