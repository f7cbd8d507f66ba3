/*
 * A hazard that slides back and forth along local x and explodes when an object tagged Player
 * enters its trigger. The explosion plays a sound and particles and pushes rigidbodies on
 * non-default layers within twice the radius. It then stops moving and hides its box collider and
 * every mesh.
 */
using UnityEngine;

public class scr_BOOM : MonoBehaviour
{
    Transform tr;

    Vector3 v3_right, v3_left;

    public float radius = 200F;
    public float speed = 30f;
	public float moveDist = 5f;
    public float stärke = 810f;
    bool bl_hin;
    bool move = true;



    public ParticleSystem ps;

    public GameObject obj_fire;


    void Start()
    {
        tr = transform;

        // The two ends lie moveDist apart, centred on the start position.
        v3_right = tr.localPosition;
        v3_left = v3_right;

        v3_left.x -= moveDist / 2;
        v3_right.x += moveDist / 2;

        // Random start direction and a speed between 2 and 3 keep several hazards out of step; the
        // speed set in the inspector is overwritten.
        bl_hin = Random.Range(0, 2) == 1;
        speed = Random.Range(2f, 3f);
        transform.GetChild(6).GetComponent<MeshRenderer>().enabled = false;
    }



    void Update()
    {
        if (move)
        {
            if (bl_hin)
            {
                // Lerp slows down near the target, so the turn triggers 0.25 units short of each
                // end rather than waiting for an exact arrival. For example, with moveDist 5 it
                // turns at start x + 2.25.
                tr.localPosition = Vector3.Lerp(tr.localPosition, v3_right, speed * Time.deltaTime);
                if (tr.localPosition.x >= v3_right.x - 0.25f) { bl_hin = false; }
            }
            else
            {
                tr.localPosition = Vector3.Lerp(tr.localPosition, v3_left, speed * Time.deltaTime);
                if (tr.localPosition.x <= v3_left.x + 0.25f) { bl_hin = true; }
            }
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Explode();
        }
    }


    void Explode()
    {
        scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_Boom);
        ps.Play();
        Collider[] colliders = Physics.OverlapSphere(tr.position, radius * 2);
        obj_fire.SetActive(false);

        for (int i = 0; i < colliders.Length; i++)
        {
            // Objects on layer 0 are never pushed.
            if (colliders[i].gameObject.layer != 0)
            {
                Rigidbody rigid = colliders[i].GetComponent<Rigidbody>();
                if (rigid != null)
                {
                    // The force is stärke divided by 100, so 810 gives 8.1, with the falloff
                    // radius equal to the search radius.
                    rigid.AddExplosionForce(stärke / 100, tr.position, radius * 2);
                }
            }
        }
        move = false;
        GetComponent<BoxCollider>().enabled = false;
        foreach (MeshRenderer item in GetComponentsInChildren<MeshRenderer>())
        {
            item.enabled = false;
        }
        GetComponent<MeshRenderer>().enabled = false;
    }
   
}
