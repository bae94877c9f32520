/*
 * Spawns obstacles and stage gates ahead of the game manager's z position as it moves forward,
 * then applies each stage's rule to the two balls. StageStart loads the first stage and starts the
 * StageCreater coroutine. Each time the look-ahead point reaches nextCreatePosi, StageCreater
 * checks whether the current area is used up. If it is, it places a gate and moves to the next
 * stage. It then advances nextCreatePosi by the stage interval and asks ObstacleCreate for at most
 * one obstacle there. StageRuleChenge resets both balls to defaults before applying a new rule.
 */
using UnityEngine;
using System.Collections;

public class StageManager : MonoBehaviour {
    /// <summary>
    /// 生成する障害物のプレハブ
    /// </summary>
    public GameObject[] ObstaclePrefab;
    /// <summary>
    /// 生成するステージのデータ
    /// </summary>
    public StageData stageData;
    public GameObject stageGate;
    /// <summary>
    /// 次にエリアの切り替わる地点
    /// </summary>
    private float stageProgress;
    /// <summary>
    /// 現在のエリアの始まり
    /// </summary>
    private float stageStartZ;
    /// <summary>
    /// 次に生成する地点
    /// </summary>
    private float nextCreatePosi = 30f;
    /// <summary>
    /// いまのステージは何番目か
    /// </summary>
    private int nowStageNum = 0;
    public Stage nowStage;

    [SerializeField]
    private float aheadValue = 300f;
    void Start(){

    }
    void Update(){

    }
    public void StageStart(){
        // Needs at least one entry in stageData.stage, or this index fails.
        nowStage = stageData.stage[0];
        StartCoroutine(StageCreater());
    }

    /// <summary>
    /// ゲートを生成して新たなステージへ移行させる
    /// </summary>
    private IEnumerator StageCreater(){
        // Loops for the object's lifetime, one spawn step per pass when the look-ahead point
        // reaches the next spawn position.
        while (true) {
            float nowZ = MyGameManager.gameManager.transform.position.z;
            float checkValue = nowZ + aheadValue;
            if (checkValue >= nextCreatePosi) {
                // Example: nextCreatePosi 210, stageStartZ 0, ereaSize 200 gives 210 > 200, so a
                // gate goes at 235, the new area starts at 235 and spawning resumes at 260 plus
                // the interval.
                if (nowStage.ereaSize < nextCreatePosi - stageStartZ) {
                    nextCreatePosi += 25f;
                    stageStartZ = nextCreatePosi;
                    ++nowStageNum;
//新ステージスタート
                    GameObject gateObje = Instantiate(stageGate, new Vector3(0,2f, (nextCreatePosi)), Quaternion.identity) as GameObject;
                    StageGate gate = gateObje.GetComponent<StageGate>();
                    // The label counts from 1 and keeps rising even after the last defined stage.
                    gate.textMesh.text = "Stage "+(nowStageNum+1);
                
                    if(nowStageNum < stageData.stage.Length){
                        nowStage = stageData.stage[nowStageNum];
                        gate.SpriteColorSet(stageData.stage[nowStageNum].stageRule);
                        gate.stageNum = nowStageNum;
                    }else{
                        // Past the end of the list, the last stage's data and rule are reused for
                        // every further gate.
                        nowStage = stageData.stage[stageData.stage.Length-1];
                        gate.SpriteColorSet(stageData.stage[stageData.stage.Length-1].stageRule);
                        gate.stageNum = stageData.stage.Length-1;
                    }
                    // Leaves a 25-unit gap after the gate before the next obstacle.
                    nextCreatePosi += 25f;
                }
                nextCreatePosi += nowStage.interval;
                for(int i=0;i<nowStage.obstacleType.Length;i++){
                    int rand = Random.Range(0,101);
                    // Types are tried in order against a fresh roll from 0 to 100; the first whose
                    // percentage exceeds it is built. Example: parcents {30, 50} and roll 40 pick
                    // the second type. If none passes, the position is skipped empty.
                    if(nowStage.parcents[i] > rand){
                        ObstacleCreate(nowStage.obstacleType[i]);
                        break;
                    }
                }
                // After a spawn step, waiting 0.1 s limits how fast the gap ahead is filled; with
                // nothing to do it waits just one frame.
                yield return new WaitForSeconds(0.1f);
            } else {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 引数をもとに障害物を作る
    /// </summary>
    /// <param name="type">障害物の種類</param>
    private void ObstacleCreate(ObstacleType type){
        // One height per obstacle, used as its z length (scale or component value) by every kind
        // below.
        float height = Random.Range(nowStage.obstacleHeightMin,nowStage.obstacleHeightMax);
        //縦線
        if(type == ObstacleType.ColorZone){
            // Randomly picks which side gets red; blue always goes on the mirrored side.
            float plusAndMinus = 1f;
            if(Random.value < 0.5f){
                plusAndMinus = -1;
            }
//障害物の生成
            GameObject redZone = Instantiate(ObstaclePrefab[0],new Vector3(3.75f*plusAndMinus,2f,nextCreatePosi), Quaternion.identity) as GameObject;
//赤色
            redZone.tag = "Red";
//新しく生成したオブジェクトの大きさを変える
            Vector3 bigSize = redZone.transform.localScale;
            // Only z scale changes, so the zone stretches along the track by height.
            redZone.transform.localScale = new Vector3(bigSize.x,bigSize.y,height);
//青色は真逆に生成しなければならない
            GameObject blueZone = Instantiate(ObstaclePrefab[0],new Vector3(3.75f*plusAndMinus*-1,2f,nextCreatePosi), Quaternion.identity) as GameObject;
//青色
            blueZone.tag = "Blue";
            blueZone.transform.localScale = new Vector3(bigSize.x,bigSize.y,height);
        }
        //通路幅
        else if(type == ObstacleType.PassingWidth){
//通路幅の取得
            float width = Random.Range(nowStage.PassingWidthMin,nowStage.PassingWidthMax);
//障害物を生成
            GameObject ob = Instantiate(ObstaclePrefab[1],new Vector3(-3.75f,2f,nextCreatePosi), Quaternion.identity) as GameObject;
            GameObject ob2 = Instantiate(ObstaclePrefab[1],new Vector3(3.75f,2f,nextCreatePosi), Quaternion.identity) as GameObject;
//取得した値をprefabのスクリプトに代入
            Passingwidth ps = ob.GetComponent<Passingwidth>();
            Passingwidth ps2 = ob2.GetComponent<Passingwidth>();
            // Both walls get the same height and width, so the passage is symmetric.
            ps.height = height;
            ps2.height = height;
            ps.width = width;
            ps2.width = width;
        }
        //レーザー
        else if(type == ObstacleType.Laser){
//障害物の生成
            GameObject lazer = Instantiate(ObstaclePrefab[2],new Vector3(-4f,2f,nextCreatePosi), Quaternion.identity) as GameObject;
            GameObject lazer2 = Instantiate(ObstaclePrefab[2],new Vector3(4f,2f,nextCreatePosi), Quaternion.identity) as GameObject;
//生成した障害物から動きを調整するスクリプトを取得
            MoveBar mb = lazer.GetComponent<MoveBar>();
            MoveBar mb2 = lazer2.GetComponent<MoveBar>();
//片方を逆向きにする
            mb.direction *= -1;
//動きのディレイをかける
            float delay = Random.Range(0f,1.5f);
            // Sharing one delay keeps the two bars in step.
            mb.delay = delay;
            mb2.delay = delay;
        }
        //隆起
        else if(type == ObstacleType.RiseZone){
            // Random half-gap between the two raised blocks, mirrored about x 0.
            float widthInterval = Random.Range(1f,6f);
            float width = Random.Range(nowStage.RiseUpWidthMin,nowStage.RiseUpWidthMax);
//障害物を生成
//-----右-----
            GameObject ob = Instantiate(ObstaclePrefab[3],new Vector3(widthInterval,-2f,nextCreatePosi), Quaternion.identity) as GameObject;
            Vector3 bigSize = ob.transform.localScale;
            ob.transform.localScale = new Vector3(width,bigSize.y,height);
//-----左-----
            GameObject ob2 = Instantiate(ObstaclePrefab[3],new Vector3(-widthInterval,-2f,nextCreatePosi), Quaternion.identity) as GameObject;
            // Uses the y scale read from the first block before it was resized, i.e. the prefab's
            // own y.
            ob2.transform.localScale = new Vector3(width,bigSize.y,height);
        }else{
            // Logs any type with no spawn branch here; nothing is created.
            Debug.Log("なんぞこれっ!!　(。´･ω･)?　－＞" + type);
        }
    }

    /// <summary>
    /// プレイヤーボールのステージルールを変更する
    /// </summary>
    /// <param name="newRule">変更後のルール</param>
    public void StageRuleChenge(StageRule newRule){
        // Resetting first keeps rule effects from stacking; for example, two speed-downs in a row
        // would otherwise give 0.65 × 0.65.
        AllDefalutValueSet();
        NewRuleSet(newRule);
    }

    //新ルールオンリー
    private void NewRuleSet(StageRule newRule){
        switch(newRule){
        case StageRule.Normal:
            break;
        case StageRule.OneSideVanish:
                // Hides the mesh of one ball, chosen at random.
                if(Random.value < 0.5f){
                    MyGameManager.gameManager.redBall.ballMesh.enabled = false;
                }else{
                    MyGameManager.gameManager.blueBall.ballMesh.enabled = false;
                }
            break;
        // Calls TouchDown on both balls, then flips the sign of plusOrMinus on each.
        case StageRule.Reverse:
                MyGameManager.gameManager.redBall.TouchDown();
                MyGameManager.gameManager.blueBall.TouchDown();
                MyGameManager.gameManager.redBall.plusOrMinus *= -1;
                MyGameManager.gameManager.blueBall.plusOrMinus *= -1;
            break;
        case StageRule.SideMoveSpeedDown:
                MyGameManager.gameManager.redBall.speed *= 0.65f;
                MyGameManager.gameManager.blueBall.speed *= 0.65f;
            break;
        case StageRule.SideMoveSpeedUp:
                MyGameManager.gameManager.redBall.speed *= 1.5f;
                MyGameManager.gameManager.blueBall.speed *= 1.5f;
            break;
        }
    }

    /// <summary>
    /// ルール変更をなしにする
    /// </summary>
    public void AllDefalutValueSet(){
        // Restores both balls' defaults and the game manager's speed, undoing every rule effect
        // above.
        MyGameManager.gameManager.redBall.DefalutValueSet();
        MyGameManager.gameManager.blueBall.DefalutValueSet();
        MyGameManager.gameManager.SpeedReset();
    }
}
