/*
 * Gives the object a random local rotation at Start, then moves it along axis in its own space
 * every frame.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    public bool gravity;

    Vector3 dir;

    #region MONO 

    void Start()
    {
        // The random angles are masked by rotation, so by default only the z angle is randomized.
        dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
    }

    void Update()
    {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }

    #endregion
}
