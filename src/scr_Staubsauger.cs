/*
 * Objects tagged Ball that touch this trigger are pulled horizontally toward its position, with
 * their velocity set to 15 units per second on entry and on every physics step they stay inside.
 */
using UnityEngine;

public class scr_Staubsauger : MonoBehaviour {

    private Transform tr;
    private Vector3 v3_dir;

    void Start() {

        tr = transform;

     }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Ball")
        {

            v3_dir = tr.position - other.transform.position;
            // Zeroing y keeps the pull flat, and because the whole velocity is replaced, any
            // vertical speed is dropped too.
            v3_dir.y = 0;
            v3_dir = Vector3.Normalize(v3_dir);

            other.GetComponent<Rigidbody>().velocity =v3_dir*15 ;

        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Ball")
        {
            v3_dir = tr.position - other.transform.position;
            v3_dir.y = 0;
            v3_dir = Vector3.Normalize(v3_dir);
            other.GetComponent<Rigidbody>().velocity = v3_dir * 15;
       }
    }



}
