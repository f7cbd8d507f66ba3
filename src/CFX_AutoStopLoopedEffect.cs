/*
 * Stops a looping particle effect effectDuration seconds after each enable. It also disables any
 * CFX_Demo_Translate on the same object, so the object stops moving too.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    float timer;

    #region MONO

    void OnEnable()
    {
        timer = effectDuration;
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            // Runs only once per enable, because timer stays at or below zero afterwards.
            if (timer <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);

                CFX_Demo_Translate t = gameObject.GetComponent<CFX_Demo_Translate>();
                if (t != null) t.enabled = false;
            }
        }
    }

    #endregion
}
