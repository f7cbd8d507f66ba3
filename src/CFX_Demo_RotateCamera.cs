/*
 * Orbits the object around rotationCenter about world up at speed degrees per second. The static
 * rotating flag pauses every instance at once.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public static bool rotating = true;
    public float speed = 30f;

    public Transform rotationCenter;

    #region MONO

    void Update()
    {
        if (rotating) transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
    }

    #endregion
}
