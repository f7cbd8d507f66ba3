using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cup at the end of a stage. It counts the balls that fall in; when the player stops
/// (bl_check) it waits for the launched balls to land and then passes the stage or fails it.
/// Enough balls: at least half of the stage's balls (every ball makes a perfect stage); the wait
/// is 1.5 s. A pass (or a revive, through bl_rotate) raises the cup into the gap, so the player
/// drives over it to the next stage; past the last stage the level is won.
/// </summary>
public class scr_Cup : MonoBehaviour
{
    public Transform tr_L;
    public Transform tr_R;
    public Transform stop;
    public bool bl_check;
    public bool bl_rotate;
    public bool bl_bonusLine;
    public float fl_rise = 5f;

    int i_balls;
    List<Collider> balls = new List<Collider>();
    float fl_wait;
    bool bl_raise;
    Vector3 v3_raised;

    public void Init(int count)
    {
        i_balls = count;
    }

    /// <summary>
    /// The scoop may move sideways to the edge of the stage's bridge (30 × 1.125^stage wide).
    /// </summary>
    public static void SetRand(int stage)
    {
        scr_Player.rand = 30 * Mathf.Pow(1.125f, stage) / 2 - scr_Player.tr.GetComponent<BoxCollider>().size.x * scr_Player.tr.localScale.x / 2;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball" && !balls.Contains(other))
        {
            balls.Add(other);
            // The ball lands and stays in the cup.
            Rigidbody rb = other.GetComponent<Rigidbody>();
            rb.velocity = Vector3.zero;
            rb.isKinematic = true;
            other.transform.SetParent(transform);
            scr_Game.i_score++;
            scr_Game.scoreBounceAnim = true;
        }
    }

    void Update()
    {
        if (bl_check)
        {
            fl_wait += Time.deltaTime;
            if (fl_wait >= 1.5f)
            {
                bl_check = false;
                fl_wait = 0;
                if (bl_bonusLine || balls.Count * 2 >= i_balls)
                {
                    bl_rotate = true;
                }
                else
                {
                    scr_Game.won = false;
                    scr_Game.bl_waitEnd = true;
                }
            }
        }
        if (bl_rotate)
        {
            bl_rotate = false;
            Pass();
        }
        if (bl_raise)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, v3_raised, Time.deltaTime * fl_rise * 2);
            if (transform.localPosition == v3_raised) bl_raise = false;
        }
    }

    void Pass()
    {
        v3_raised = transform.localPosition + Vector3.up * fl_rise;
        bl_raise = true;
        scr_Player.perfect = balls.Count >= i_balls;
        scr_Game.stageNow++;
        scr_LevelBar.ChangeStageColor();
        scr_Game.ChangePerfectText(scr_Player.perfect);
        if (scr_Player.perfect)
        {
            scr_Player.fl_scale += 0.3f;
            scr_Player.fl_camScale += 0.1f;
            scr_Game.obj_sizeTextS.SetActive(true);
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_sizeUp);
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_perfect);
            scr_Player.mr.material = scr_Player.mat_perfectS;
            scr_Material.bl_staranim = true;
        }
        else
        {
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_nextStage);
            scr_Player.mr.material = scr_Player.mat_normal;
            scr_Material.bl_staranim = false;
        }
        if (bl_bonusLine)
        {
            scr_Game.obj_bonusTextS.SetActive(true);
        }
        if (scr_Game.stageNow >= scr_Perm.i_stages)
        {
            scr_Perm.i_level++;
            scr_Game.won = true;
            scr_Game.bl_waitEnd = true;
            scr_Player.done = true;
        }
        else
        {
            scr_Player.box.enabled = true;
            scr_Player.bl_sizeUp = true;
            StartCoroutine(OpenStage());
        }
    }

    IEnumerator OpenStage()
    {
        yield return new WaitUntil(() => !scr_Player.bl_sizeUp);
        SetRand(scr_Game.stageNow);
    }
}
