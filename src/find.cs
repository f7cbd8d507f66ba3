/*
 * From the inspector context menu, switches the material of every Renderer under this object,
 * itself included, to the Standard shader.
 */
using UnityEngine;

public class find : MonoBehaviour
{
    [ContextMenu("Find Component")]
    public void InitPortion()
    {
         foreach (Transform child in GetComponentsInChildren<Transform>())
                {
                    child.GetComponent<Renderer>().material.shader = Shader.Find("Standard");
                }
    }

}
