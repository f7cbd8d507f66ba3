/*
 * Moves the object every frame in its local space along a direction chosen once at Start,
 * optionally also pulled by gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public bool gravity;

    Vector3 dir;

    #region MONO

    void Start()
    {
        // Three random angles are used as a vector, normalized, masked per component by axis, then
        // offset by baseDir. With the default axis only the positive z part survives.
        dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }

    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);

        if (gravity)
        {
            transform.Translate(Physics.gravity * Time.deltaTime);
        }
    }

    #endregion
}
