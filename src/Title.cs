/*
 * Runs the title / result screen. Start shows ads, submits the saved best score to the ranking
 * service, restores the chosen color set and updates the stored best score. It then picks the
 * title, game-over or best-score header and plays a one-second intro. Static score, bestScore,
 * nowSetColorNum and farst keep their values across scene loads, so returning from a game shows
 * its result. Most button handlers do nothing until the intro has finished and startEffectEnd is
 * set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Title : MonoBehaviour {

    public BallManager redBall;
    public BallManager blueBall;

    public float speed;

    [SerializeField]
    private Image soundButtonImage;
    [SerializeField]
    private Sprite[] soundButtonImageSprite;

    [SerializeField]
    private Image titleImage;
    [SerializeField]
    private Sprite[] titleImageSprite;

    [SerializeField]
    private Image[] sharePanelImages;
    [SerializeField]
    private Image[] startFeadInImages;
    [SerializeField]
    private Text tapStartLayoutText;
    [SerializeField]
    private Text bestScoreText;
    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Toggle[] colorSetToggles;

    /// <summary>
    /// A non-zero value makes Start treat this visit as a return from a game.
    /// </summary>
    public static int score = 0;
    public static int bestScore = 0;

    public static int nowSetColorNum = 0;

    [SerializeField]
    private GameObject leftIconsHead;
    [SerializeField]
    private GameObject rightIconsHead;
    [SerializeField]
    private GameObject colorChengePanelHead;
    [SerializeField]
    private GameObject helpPanelHead;

    [SerializeField]
    private ParticleSystemRenderer particleSystemRenderer;

    private float panelMoveTime = .6f;

    /// <summary>
    /// PlayerPrefs keys for the saved best score and color set index.
    /// </summary>
    public readonly string bestScoreGetKey = "BestScore";
    public readonly string setColorGetKey = "SetColor";

    /// <summary>
    /// Order matters: on = 0 and off = 1 index soundButtonImageSprite.
    /// </summary>
    enum OnOff{
        on,off,
    }
    /// <summary>
    /// Values 0, 1 and 2 index titleImageSprite.
    /// </summary>
    enum titleImageSpriteType
    {
        title,gameOver,bestScore
    }

    /// <summary>
    /// Gates the button handlers until the intro animation ends.
    /// </summary>
    private bool startEffectEnd = false;

    [SerializeField]
    private Text mutekiSwith;

    [SerializeField]
    private GameObject rankingDialog;
	void Start () {
        Application.targetFrameRate = 60;
        // Shows an interstitial only after a game, then preloads the next one.
        if (score != 0)
        {
            MainManager.ShowInterstitial();
        }
        MainManager.LoadInterstitial();
        Cross.WebService.RankingService.InsertRanking(RankingManager.UserName,PlayerPrefs.GetInt(bestScoreGetKey), LoginTimer.DailyBest, RankingManager.TotatlScore, 0, 0, 0, null, null, null);
		bool init = false;
		// True only on the first title load in the process; this is when bestScore comes from
		// PlayerPrefs and the plain title header is shown.
		if(farst){
			bestScore = PlayerPrefs.GetInt(bestScoreGetKey);
			farst = false;
			init = true;
		}
        nowSetColorNum = PlayerPrefs.GetInt(setColorGetKey);
        ColorChengeCall(nowSetColorNum);
        BallPartilceColorChenge();
        
		// Turns on exactly the toggle matching the saved color index.
		for(int i=0;i<colorSetToggles.Length;i++){
			if(i==nowSetColorNum){colorSetToggles[i].isOn=true;}else{colorSetToggles[i].isOn=false;}
		}

		StartCoroutine(Tenmetu(tapStartLayoutText,1f));//テキスト点滅
		float startEffectTime = 1f;
		// A new record is saved, re-submitted to the ranking, and shown with the best-score header
		// and the share panel fading in.
		if(score > bestScore){
			bestScore = score;
			PlayerPrefs.SetInt(bestScoreGetKey,bestScore);
            Cross.WebService.RankingService.InsertRanking(RankingManager.UserName, PlayerPrefs.GetInt(bestScoreGetKey), LoginTimer.DailyBest, RankingManager.TotatlScore, 0, 0, 0, null, null, null);
			titleImage.sprite = titleImageSprite[(int)titleImageSpriteType.bestScore];
			for(int j=0;j<sharePanelImages.Length;j++){
                shareButton.SetActive(true);
				StartCoroutine(ImageColorChenge(sharePanelImages[j],startEffectTime));//シェアボタン表示
			}

		}else if(init){
			titleImage.sprite = titleImageSprite[(int)titleImageSpriteType.title];
		}else{
			titleImage.sprite = titleImageSprite[(int)titleImageSpriteType.gameOver];
		}

		scoreText.text = score.ToString();
		bestScoreText.text = bestScore.ToString();
		
		iTween.MoveTo(leftIconsHead, iTween.Hash("x",0,"time",startEffectTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		iTween.MoveTo(rightIconsHead, iTween.Hash("x",0,"time",startEffectTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		for(int j=0;j<startFeadInImages.Length;j++){
			StartCoroutine(ImageColorChenge(startFeadInImages[j],startEffectTime));
		}

		// Must match the intro length so buttons open exactly when the slide and fade finish.
		Invoke("StartEffectEnd",startEffectTime);
	}
	private static bool farst = true;

	void StartEffectEnd(){
		startEffectEnd = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Moves this object forward at speed units per second.
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
	}
	
	public void GameStart(){
		SoundManager.soundManager.SEPlay(0);
		// Loads scene build index 1.
		Application.LoadLevel(1);
	}
	public void SoundActiveChenge(){
        if (!startEffectEnd) { return; }
		// Toggles sound, restarts or stops BGM to match, and swaps the button sprite.
		SoundManager.soundManager.playSound = !SoundManager.soundManager.playSound;
		SoundManager.soundManager.BGMPlay(SoundManager.soundManager.playSound);
		if(SoundManager.soundManager.playSound){
			soundButtonImage.sprite = soundButtonImageSprite[(int)OnOff.on];
		}else{
			soundButtonImage.sprite = soundButtonImageSprite[(int)OnOff.off];
		}
	}
	public void HelpCall(){
        if (!startEffectEnd) { return; }
		// Panels open by sliding to local y 0; the close methods slide them back off-screen.
		iTween.MoveTo(helpPanelHead, iTween.Hash("y",0f,"time",panelMoveTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}

	public void Evaluation(){
        if (!startEffectEnd) { return; }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.lineapp");
	}

	public void Plus(){
        if (!startEffectEnd) { return; }
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void ColorChenge(){
        if (!startEffectEnd) { return; }
		iTween.MoveTo(colorChengePanelHead, iTween.Hash("y",0,"time",panelMoveTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}
	public void Ranking(){
        if (!startEffectEnd) { return; }
        rankingDialog.SetActive(true);
	}
    [SerializeField]
    private Cross.Android.Ad.AdController initializeResult;
    [SerializeField]
    private GameObject shareButton;
	public void Share(){
        if (!startEffectEnd) { return; }
	}
	public void ColorChengePanelClose(){
		iTween.MoveTo(colorChengePanelHead, iTween.Hash("y",800f,"time",panelMoveTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}
	public void HelpPanelClose(){
		iTween.MoveTo(helpPanelHead, iTween.Hash("y",-1600f,"time",panelMoveTime,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// Fades the text's alpha down and up at rate per second; with rate 1, each half cycle takes
	/// about 1 s. Alpha may overshoot 0 or 1 by one frame before reversing.
	/// </summary>
	IEnumerator Tenmetu(Text target,float rate){
		float alpha = 1f;
		bool down = true;
		while(true){
			yield return null;
			if(down){
				alpha -= Time.deltaTime*rate;
				target.color = new Color(1f,1f,1f,alpha);
				if(alpha <= 0f){
					down = false;
				}
			}else{
				alpha += Time.deltaTime*rate;
				target.color = new Color(1f,1f,1f,alpha);
				if(alpha >= 1f){
					down = true;
				}
			}
		}
	}

	/// <summary>
	/// Fades alpha from 0 toward 1 over timeMax seconds and stops once elapsed time exceeds
	/// timeMax.
	/// </summary>
	IEnumerator ImageColorChenge(Image sprite,float timeMax){
		float time = 0f;
		while(true){
			if(time > timeMax){
				yield break;
			}
			time += Time.deltaTime;
			sprite.color = new Color(1f,1f,1f,time/timeMax);
			yield return null;
		}
	}
	
	/// <summary>
	/// Applies the palette, recolors the ball particles and saves the choice so the next Start
	/// restores it.
	/// </summary>
	public void ColorChengeCall(int num){
		ColorChengeManager.colorChengeManager.ColorChengeCall(num);
        BallPartilceColorChenge();
		PlayerPrefs.SetInt(setColorGetKey,num);
	}
    void BallPartilceColorChenge()
    {
        //背景とboxの色を変更
        Color nowColorRed = ColorChengeManager.colorChengeManager.nowColorRed;
        // Touch and stay particles take the current red and blue palette colors.
        redBall.ballTouchParticle.startColor = nowColorRed;
        redBall.stayParticle.startColor = nowColorRed;

        Color nowColorBlue = ColorChengeManager.colorChengeManager.nowColorBlue;
        blueBall.ballTouchParticle.startColor = nowColorBlue;
        blueBall.stayParticle.startColor = nowColorBlue;
    }

	public void MutekiSwich(){
		// Flips the color manager's invisible flag and labels the switch on or off.
		ColorChengeManager.colorChengeManager.invisible = !ColorChengeManager.colorChengeManager.invisible;
		if(ColorChengeManager.colorChengeManager.invisible){
			mutekiSwith.text = "無敵ON";
		}else{
			mutekiSwith.text = "無敵OFF";
		}
	}
}
