/*
 * Runs one play: Start sets both balls moving and starts the stage, Update moves this object
 * forward at speed, and DeathCall ends the run. The balls and walls are children of this object,
 * so they advance with it. DeathCall scores the distance travelled along z, updates the totals and
 * the daily best, saves PlayerPrefs and returns to the title two seconds later.
 */
using UnityEngine;

public class MyGameManager : MonoBehaviour
{
    public static MyGameManager gameManager;

    public StageManager stageManager;
    public BallManager redBall;
    public BallManager blueBall;
    public bool resulting;

    [SerializeField] private float speed = 10f;
    private float defaultSpeed;
    private float startZ;
    private bool tap;

    void Awake()
    {
        gameManager = this;
    }

    void Start()
    {
        defaultSpeed = speed;
        startZ = transform.position.z;
        redBall.StartMovement();
        blueBall.StartMovement();
        stageManager.StageStart();
    }

    void Update()
    {
        if (resulting) return;
        // 前進
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }

    public void SpeedReset()
    {
        speed = defaultSpeed;
    }

    public void TapChenge(bool tap)
    {
        this.tap = tap;
    }

    public void DeathCall()
    {
        // Once resulting is set, every later DeathCall does nothing and Update stops moving
        // forward.
        if (resulting) return;
        resulting = true;
        redBall.Death();
        blueBall.Death();
        SoundManager.soundManager.SEPlay((int)Audio.SeDeath);
        // 走った距離がスコア
        Title.score = Mathf.FloorToInt(transform.position.z - startZ);
        RankingManager.TotatlScore += Title.score;
        if (Title.score > LoginTimer.DailyBest)
        {
            LoginTimer.DailyBest = Title.score;
        }
        LoginTimer.OnePlayCount++;
        PlayerPrefs.Save();
        Invoke("BackTitle", 2f);
    }

    void BackTitle()
    {
        Application.LoadLevel("Game");
    }
}
