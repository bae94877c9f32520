/*
 * Registers or logs in the user through the web service at startup, activates a banner ad after a
 * short delay, and offers static helpers that load and show an interstitial ad. When the
 * interstitial reports it was not shown, a server value fetched through LoadMain sets the percent
 * chance of showing Unity Ads instead. The static helpers reach this instance through the
 * MainManagerBase singleton.
 */
using UnityEngine;
using System;
using LitJson;
using Cross;
using Cross.WebService;
using Cross.Android.Ad;

public class MainManager : MainManagerBase{

    public const bool IsDebug = false;//デバッグフラグ

	public static int CurrentDatabaseVersion = 0;

	[SerializeField] AdController banner;
	[SerializeField] AdController interstitial;
	bool bannerFlg = false;
	/// <summary>
	/// Seconds left before the banner is activated; it counts down only while bannerFlg is set and
	/// the banner is inactive.
	/// </summary>
	float bannerTimer = 5f;
    /// <summary>
    /// Percent chance from 0 to 100, set by the Check callback.
    /// </summary>
    public static int UnityAdsJudge; // 広告を表示させる確率 ％

    protected override void Initialize(){
        RegisterAndLogin();
        BannerActive();
    }

    private void InitializeRegister(){

    }

    void OnRegisterFinish(int userId){
	}

    /// <summary>
    /// Both actions are declared as null first so each lambda can call the other. A failed login
    /// (no generateId) calls register, and a successful register stores the returned id and calls
    /// login again.
    /// </summary>
    private void RegisterAndLogin(){
        Action register = null;
        Action login = null;
        register = () =>{
            Service.UserRegister((u) =>{
                if (u == null || string.IsNullOrEmpty(u.generateId)){
                    return;
                }
                if (string.IsNullOrEmpty(Utility.GenerateId)){
                    this.InitializeRegister();
                }
                if (Utility.GenerateId != u.generateId){
                    Utility.GenerateId = u.generateId;
                }
                login();
            });
        };
        login = () =>{
            Service.UserLogin((u) =>{
                if (u == null || string.IsNullOrEmpty(u.generateId)){
                    register();
                }else{
                    if (u.userId > 0){
                        this.OnRegisterFinish(u.userId);
                    }
                    Service.UpdateUserDailyHistory(null, null, null);
                }
            });
        };
        if (string.IsNullOrEmpty(Utility.GenerateId)){
            register();
        }else{
            login();
        }
    }




	void BannerActive(){
	bannerFlg = true;
	}



	protected override void Update(){
		base.Update();

		// Once the banner is active this condition is false, so the timer stops counting.
		if (bannerFlg && !banner.gameObject.activeSelf) {
			bannerTimer -= Time.deltaTime;
			if (bannerTimer < 0) {
				banner.gameObject.SetActive (true);
                Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAA");
			}
        }

    }

    public static AdController GetInterstitial() {
		if (Singleton<MainManagerBase> .Instance == null) {
			return null;
		}
		// The singleton is typed as the base class, so GetComponent is needed to reach the
		// serialized interstitial field.
		MainManager manager = Singleton<MainManagerBase>.Instance.GetComponent<MainManager>();
		if (manager == null || manager.interstitial == null) {
			return null;
		}
		return manager.interstitial;
	}

	public static void LoadInterstitial() {
		AdController interstitial = GetInterstitial();
		if (interstitial == null) {
			return;
		}
		interstitial.Load();
	}

	public static void ShowInterstitial() {
		AdController interstitial = GetInterstitial();
		if (interstitial == null) {
			return;
		}
		interstitial.Show(AdCheck);
	}

    public static void AdCheck(bool shown)
    {
        if (shown)
        {

        }
        else
        {
            // Unity　Ads
            Check();
            // The integer Range excludes its upper bound, so the roll is 0 to 100. A judge of 30
            // shows the ad on rolls 0 to 29, which is 30 of 101 outcomes.
            if (UnityEngine.Random.Range(0, 101) < UnityAdsJudge)
            {

                UnityAdsManager.Show(null);
            }
        }
    }

    /// <summary>
    /// Built once on the first Check and reused for every later LoadMain request.
    /// </summary>
    static Action<Cross.WebService.Main> loadMainResult = null;

    public static void Check()
    {
        if(loadMainResult == null)
        {
            loadMainResult = (Cross.WebService.Main m) =>
            {
                // Returns without change on a missing response, empty data or null int02, so the
                // last stored percent stays in use.
                if (m == null || m.data.Length == 0 || m.data[0] == null || m.data[0].int02 == null)
                {
                    return;
                }
                UnityAdsJudge = m.data[0].int02.Value;
            };
        }

        Service.LoadMain(loadMainResult);

    }





}
