/*
 * At Start, gives each direct child whose name starts with "Cube (" the local rotation rot. For
 * children named "Cube Enemy…" or "Enemy…", it hides the mesh on their fourth child.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeveChange : MonoBehaviour
{
    public Vector3 rot;

    // Start is called before the first frame update
    void Start()
    {
        List<Transform> trs = new List<Transform>();

        foreach (Transform child in this.transform)
        {
            if (child.name.StartsWith("Cube ("))
                trs.Add(child);
            if (child.name.StartsWith("Cube Enemy") || child.name.StartsWith("Enemy"))
            {
                // Each such child needs at least four children, or GetChild(3) throws.
                child.transform.GetChild(3).GetComponent<MeshRenderer>().enabled = false;
            }
        }

        foreach (Transform tr in trs)
        {
            tr.localRotation = Quaternion.Euler (rot);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
