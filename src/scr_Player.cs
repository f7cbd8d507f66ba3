/*
 * Moves the player body and the camera from pointer input. Update turns a first press into the
 * game start (or a one-time FreeUse offer) and a held press into a target x limited to plus or
 * minus rand. While scr_Game.bl_start is set, FixedUpdate steers the Rigidbody toward that x and
 * ramps forward speed toward playerSpeed. It also pins y to 0 and keeps the target object 4.5
 * units ahead. The camera follows at a fixed offset until done and then turns toward an end view.
 * Trigger handlers stop the run and play pickup sounds, and SizeUp grows the player before
 * movement resumes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class scr_Player : MonoBehaviour
{
    /// <summary>
    /// Static handles are set in Awake and Start so other scripts can reach the player's transform,
    /// collider, trail and materials.
    /// </summary>
    public static Transform tr;
    Rigidbody rb;
    Transform tr_camera;
    public BoxCollider box_;
    public static BoxCollider box;
    Vector3 v3_cameraDistance, v3_cameraDistanceTo;
    Vector3 v3_cameraX;
    Vector3 v3, v3_move, v3_now;
    public static bool bl_move = false;
    bool bl_start = false;
    float sens = 8, startInput;
    public static float playerSpeed = 50f, rand;
    public static bool done;
    Vector3 v3_camEndLook = new Vector3(-7.5f, 0, 0);
    public static bool perfect;

    public Transform tr_targetStaubsauger;
    public static Transform tr_targetStaubsaugerS;
    Vector3 v3_Staubsauger;

    public TrailRenderer trail;
    public static TrailRenderer trailS;
    public Color c_trail2;

    public scr_Game scr_game;
    float speedNow;
    public static float fl_scale = 1.8f, fl_camScale = 1f;
    public static bool bl_sizeUp;
    public Transform staub_par;
    Vector3 v3_scaleTo;

    public static MeshRenderer mr;
    public Material mat_perfect;
    public static Material mat_perfectS, mat_normal;

    public AudioSource ballAudio;
    public AudioSource coinAudio;

    public bool isStartGame = false;
    public scr_Player instance;
    public void Awake()
    {
        tr_targetStaubsaugerS = tr_targetStaubsauger;
        tr = transform;
        Application.targetFrameRate = 60;
        instance = this;
    }

    void Start()
    {
        isStartGame = false;
        Restart();
        ballAudio = GetComponent<AudioSource>();
        mat_perfectS = mat_perfect;
        mr = tr.GetChild(2).GetComponent<MeshRenderer>();
        mat_normal = mr.material;

        rb = GetComponent<Rigidbody>();
        tr_camera = Camera.main.transform;
        v3_cameraDistance = tr.position - tr_camera.position;
        v3_cameraDistanceTo = v3_cameraDistance;

        Gradient gr = new Gradient();
        gr.SetKeys
        (
            new GradientColorKey[] {  new GradientColorKey(c_trail2, 0), new GradientColorKey(c_trail2, 1)},
            new GradientAlphaKey[] { new GradientAlphaKey(.15f, 0), new GradientAlphaKey(0, 1) }
        );

        trail.colorGradient = gr;
        trailS = trail;
    }

    /// <summary>
    /// Resets shared statics for a new scene; playerSpeed goes back to 50 before GetDifficulty adds
    /// the clamped difficulty.
    /// </summary>
    void Restart()
    {
        done = false;
        bl_move = false;
        box = box_;

        fl_scale = 1.8f;
        fl_camScale = 1f;
        bl_sizeUp = false;
        playerSpeed = 50f;
        scr_Perm.GetDifficulty();
    }
    /// <summary>
    /// 提示加载广告
    /// </summary>
    public void StartGame()
    {
        scr_game.GameStart();
        SDK.ShowAD(ADType.Interstitial);//显示插屏
    }

    public bool isuse = false;
    void Update()
    {
        // Every frame, speed is overwritten with 200 while S is held, or with 50 plus difficulty
        // otherwise.
        if (Input.GetKey(KeyCode.S))
        {
            playerSpeed = 200;
        }
        else
        {
            playerSpeed = 50 + scr_Perm.difficulty;
        }

        // All input below is skipped while the FreeUse panel's parent is active.
        if (FreeUse.ins.transform.parent.gameObject.activeSelf)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Stores the pointer x minus the player's x converted to pixels (sens pixels per unit
            // at a 720-pixel-wide reference), so a drag continues from the current position.
            startInput = Input.mousePosition.x - rb.position.x * sens * (Screen.width / 720f);
            if (!EventSystem.current.currentSelectedGameObject && !scr_Game.bl_start)
            {
                // Presses on a selected UI object, or after the start, are ignored. For i_level 2,
                // 6, 10 and so on, the first press shows the free-use offer once per instance;
                // other presses start the game.
                if ((scr_Perm.i_level + 1) % 4 == 3 && !isuse)
                {
                    isuse = true;
                    FreeUse.ins.ShowFreeUse();
                }
                else
                {
                    StartGame();
                }
            }

        }

        if (!isStartGame)
            if (Input.GetMouseButton(0))
            {
                // Reverses the conversion used at press time. For example, at width 1440 a
                // 160-pixel drag gives 160 / 8 / 2 = 10 units before clamping to rand.
                v3_move.x = ((Input.mousePosition.x - startInput) / sens) / (Screen.width / 720f);
                if (v3_move.x > rand) { v3_move.x = rand; }
                else if (v3_move.x < rand * -1) { v3_move.x = rand * -1f; }
            }


        if (bl_sizeUp)
        {
            SizeUp();
        }
    }

    void FixedUpdate()
    {
        if (scr_Game.bl_start)
        {
            // Velocity is proportional to the gap between target and position, scaled by 1000
            // times deltaTime; z is replaced on the next lines.
            v3 = (v3_move - rb.position) * (1000 * Time.deltaTime);

            if (bl_move && speedNow < playerSpeed)
            {
                // Speed rises by one fiftieth of playerSpeed per physics step, so from 0 it
                // reaches 50 in 50 steps. It can exceed playerSpeed by less than one increment.
                speedNow += playerSpeed / 50f;
            }
            v3.z = bl_move ? speedNow : 0;

            rb.velocity = v3;

            v3_now.x = rb.position.x;
            v3_now.z = rb.position.z;
            v3_now.y = 0;
            // Height is forced to 0 every step.
            rb.position = v3_now;

            v3_Staubsauger = v3_now;
            v3_Staubsauger.z = v3_Staubsauger.z + 4.5f;
            v3_Staubsauger.y = 0;
            tr_targetStaubsauger.position = v3_Staubsauger;
        }

        if (!done)
        {
            // Until done, the camera keeps the offset captured in Start (as changed by SizeUp);
            // afterwards it only rotates toward v3_camEndLook at 12 degrees per second.
            v3_cameraX = tr.position - v3_cameraDistance;
            tr_camera.position = v3_cameraX;
        }
        else
        {
            tr_camera.localRotation = Quaternion.RotateTowards(tr_camera.localRotation, Quaternion.Euler(v3_camEndLook), 12f * Time.deltaTime);
        }
    }

    Vector3 v3_launch = new Vector3(0, 5, 62);
    private void OnTriggerEnter(Collider other)
    {
        // A "Stop" trigger ends the run segment: speed drops to zero, the trail and both colliders
        // are switched off, and the current cup, scr_Game.scr_cup[stageNow], is flagged for
        // checking.
        if (other.tag == "Stop")
        {
            speedNow = 0;
            trail.emitting = false;
            other.GetComponent<BoxCollider>().enabled = false;
            box.enabled = false;
            bl_move = false;
            scr_Game.scr_cup[scr_Game.stageNow].bl_check = true;
            tr_targetStaubsauger.gameObject.SetActive(false);
        }
        else if (other.tag == "Ball")
        {
            // Sounds play only when both vibration flags are on, and the material name picks the
            // coin sound for crystal balls. In every case the ball moves to layer 0.
            if (scr_Perm.bl_vibrate && scr_Perm.bl_setVibrate)
            {
                if (other.GetComponent<MeshRenderer>().material.name == "mat_crystal (Instance)")
                {
                    coinAudio.Play();
                }
                else
                {
                    ballAudio.Play();
                }
            }

            other.gameObject.layer = 0;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // While stopped, every ball inside the trigger is given v3_launch on each physics step.
        if (!bl_move && other.tag == "Ball")
        {
            other.GetComponent<Rigidbody>().velocity = v3_launch;
        }
    }

    /// <summary>
    /// Moves the scale toward fl_scale (y at two thirds) at 2 units per second, and the camera
    /// offset toward the start offset times fl_camScale. Only when both match exactly does movement
    /// resume with the trail on and the target and particle scales updated.
    /// </summary>
    void SizeUp()
    {
        v3_scaleTo = Vector3.one * fl_scale;
        v3_scaleTo.y = .6666f * fl_scale;

        tr.localScale = Vector3.MoveTowards(tr.localScale, v3_scaleTo, Time.deltaTime * 2);
        v3_cameraDistance = Vector3.MoveTowards(v3_cameraDistance, v3_cameraDistanceTo * fl_camScale, 12f * Time.deltaTime);

        if (tr.localScale == v3_scaleTo && v3_cameraDistance == v3_cameraDistanceTo * fl_camScale)
        {
            bl_sizeUp = false;
            bl_move = true;
            trail.emitting = true;
            tr_targetStaubsauger.localScale = tr.localScale;
            staub_par.localScale += Vector3.one * .2f;
            if (perfect) tr_targetStaubsaugerS.gameObject.SetActive(true);
        }
    }
}
