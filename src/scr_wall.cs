/*
 * Slides the object back and forth along x around its start position. On trigger contact it hides
 * anything not tagged Player and plays ps at that spot.
 */
using UnityEngine;

public class scr_wall : MonoBehaviour {

    public float radius = 30;
    public float speed = 2.5f;
    public float moveDist = 5;
    public float stärke = 1f;

    private Transform tr;
    private Vector3 v3_right,v3_left;
    private bool bl_hin;
    public ParticleSystem ps;

    void OnDisable()
    {
    }

    void Start () {

        tr = transform;
        v3_right = tr.position;
        v3_left = v3_right;
        
       
        // With moveDist 5 and a start x of 10, the ends are 7.5 and 12.5. bl_hin starts false, so
        // the first leg heads left.
        v3_left.x-= moveDist/2;
        v3_right.x+= moveDist / 2;
	}
	
	void Update () {

        if (bl_hin )
        {
            tr.position = Vector3.Lerp(tr.position, v3_right, speed * Time.deltaTime);

            // Lerp by speed times deltaTime eases in and never quite reaches the end, so the
            // direction flips within 0.25 of it.
            if (tr.position.x >= v3_right.x-0.25f)
            {
                bl_hin = false;
            }

        }
        else
        {

            tr.position = Vector3.Lerp(tr.position, v3_left, speed * Time.deltaTime);
            

            if (tr.position.x <= v3_left.x+0.25f)
            {
                bl_hin = true;
            }

        }
        
        
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            other.gameObject.SetActive(false);
            ps.transform.position = other.transform.position;
            ps.Play();
        }
    }
}
