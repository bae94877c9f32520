/*
 * Drives one ball that slides sideways and reacts to trigger contacts. StartMovement launches a
 * coroutine that polls the mouse button each frame. A press tweens direction toward +plusOrMinus
 * and a release tweens it toward -plusOrMinus, and Translate moves the ball along x by direction
 * times speed. Contacts with the arrow tag, glass gates or other balls produce particles, sounds
 * or a stage-rule change, while any other tag asks the game manager to end the run. Death sets the
 * dead flag that silences both trigger handlers, and DefalutValueSet restores the tuning values
 * captured in Start.
 */
using UnityEngine;

public class BallManager : MonoBehaviour
{
    [SerializeField] private MyGameManager gameManager;
    [SerializeField] private string arrowTagName;
    [SerializeField] private GameObject effectHead;
    [SerializeField] private GameObject deathEffectPrefab;
    public MeshRenderer ballMesh;

    public float speed = 1.0f;
    public float direction = 1.0f;
    public float lerpTime = 0.75f;
    public float plusOrMinus = 1.0f;
    public ParticleSystem stayParticle;
    public ParticleSystem ballTouchParticle;
    /// <summary>
    /// Seconds accumulated while staying on an arrow-tagged collider; reset on entry and whenever a
    /// stay particle is emitted.
    /// </summary>
    private float stayPartivleTime;

    private bool dead = false;

    private float defaultSpeed;
    private float defaultPlusOrMinus;
    private float defaultLerpTime;

    // Use this for initialization
    void Start()
    {
        // Snapshots the inspector values so DefalutValueSet can undo any later changes to
        // lerpTime, plusOrMinus and speed.
        defaultLerpTime = lerpTime;
        defaultPlusOrMinus = plusOrMinus;
        defaultSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void StartMovement()
    {
        // Started by name so the string-based StopCoroutine in Death can find and end it.
        StartCoroutine("Movement");
    }

    private System.Collections.IEnumerator Movement()
    {
        while (true)
        {
            // Yields first, so input and movement begin on the frame after StartMovement.
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                // タッチ開始時の処理
                TouchDown();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // タッチ終了時の処理
                TouchUp();
            }
            // Movement is along x only and is frame-rate independent; with direction 0.5 and speed
            // 2 the ball moves 1 unit per second.
            transform.Translate(new Vector3(direction, 0, 0) * Time.deltaTime * speed);
        }
    }

    public void TouchDown()
    {
        // Stops the running tween first so a release and a new press never drive direction at the
        // same time.
        iTween.Stop(gameObject);

        // Tweens linearly from the current direction, not from -1; from -1 to 1 with lerpTime
        // 0.75, the value passes 0 after 0.375 s, so the ball slows, stops and reverses.
        iTween.ValueTo(gameObject, iTween.Hash("from", direction, "to", 1.0f * plusOrMinus, "time", lerpTime, "onupdate", "DirectionLerp", "easetype", iTween.EaseType.linear));

        MyGameManager.gameManager.TapChenge(true);
    }
    public void TouchUp()
    {
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", direction, "to", -1.0f * plusOrMinus, "time", lerpTime, "onupdate", "DirectionLerp", "easetype", iTween.EaseType.linear));

        MyGameManager.gameManager.TapChenge(false);
    }

    /// <summary>
    /// Called by the tween on each update step with the interpolated value.
    /// </summary>
    private void DirectionLerp(float value)
    {
        direction = value;
    }

    public void Death()
    {
        Instantiate(deathEffectPrefab, transform.position, Quaternion.identity);
        // After this the ball stops moving and reading input, and dead makes both trigger handlers
        // return early.
        StopCoroutine("Movement");
        effectHead.SetActive(false);
        dead = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (dead) return;

        if (collider.tag == arrowTagName)
        {
            // Entering an arrow bursts five stay particles and one touch particle, and restarts
            // the stay timer so periodic emission counts from this contact.
            stayParticle.Emit(5);
            ballTouchParticle.Emit(1);
            stayPartivleTime = 0;
            Obstacle obstacle = collider.GetComponent<Obstacle>();
            if (obstacle.notSetMaterial == false)
            {
                obstacle.LerpMaterialAlpha();
                // Only the object named Red plays sound 1 here.
                if(name == "Red"){
                    SoundManager.soundManager.SEPlay(1);
                }
            }
        }
        else if (collider.tag == "Glass")
        {
            if (name == "Red")
            {
                StageGate st = collider.transform.parent.GetComponent<StageGate>();
                st.GlassSpriteColorChengeStart(new Color(1, 1, 1, 0.7f));
                int stNum = st.stageNum;
                StageRule stRule;
                // The stage index is clamped to the last entry; with 4 stages and stageNum 6, the
                // rule of stage[3] is used.
                if (MyGameManager.gameManager.stageManager.stageData.stage.Length > stNum)
                {
                    stRule = MyGameManager.gameManager.stageManager.stageData.stage[stNum].stageRule;
                }
                else
                {
                    stRule = MyGameManager.gameManager.stageManager.stageData.stage[MyGameManager.gameManager.stageManager.stageData.stage.Length - 1].stageRule;
                }
                MyGameManager.gameManager.stageManager.StageRuleChenge(stRule);
                SoundManager.soundManager.SEPlay(3);
            }
        }
        else if (collider.tag == "Ball")
        {
        }
        else
        {
            // While invisible is set, touching any other tag does not kill.
            if (ColorChengeManager.colorChengeManager.invisible) return;
            MyGameManager.gameManager.DeathCall();
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (dead) return;

        if (collider.tag == arrowTagName)
        {
            stayPartivleTime += Time.deltaTime;

            // Emits one particle roughly every 0.3 s of continued contact, using accumulated frame
            // time.
            if (stayPartivleTime > 0.3f)
            {
                stayPartivleTime = 0;
                stayParticle.Emit(1);
            }
        }
        else if (collider.tag == "Glass")
        {
        }
        else if (collider.tag == "Ball")
        {
            // Emits on every physics step while two balls overlap.
            ballTouchParticle.Emit(1);
        }
        else
        {
            if (ColorChengeManager.colorChengeManager.invisible) return;
            MyGameManager.gameManager.DeathCall();
        }
    }
    /// <summary>
    /// Restores the values saved in Start and shows the mesh again; direction and dead keep their
    /// current values.
    /// </summary>
    public void DefalutValueSet()
    {
        ballMesh.enabled = true;
        lerpTime = defaultLerpTime;
        plusOrMinus = defaultPlusOrMinus;
        speed = defaultSpeed;
    }
}
