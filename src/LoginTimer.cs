/*
 * Tracks per-session play time and a daily reset, all stored in PlayerPrefs through static
 * properties. Start seeds the saved date on the first run and compares today with it as yyyymmdd
 * numbers. It clears DailyBest when a later day has begun and zeroes the session counters. Update
 * keeps the elapsed game time, and on pause or quit the whole seconds are saved and sent, with the
 * play count, as a user-data history record.
 */
using UnityEngine;

public class LoginTimer : MonoBehaviour {
    private const string OneLoginSecondSave = "OneLoginSecondSave";
    public const string OnePlayCountSave = "OnePlayCountSave";
    public const string DailyBestSave = "DailyBestSave";
    private const string YearSave = "YearSave";
    private const string MonthSave = "MonthSave";
    private const string DaySave = "DaySave";

    private float time = 0.0f;

    /// <summary>
    /// Each property reads and writes PlayerPrefs directly; an unset key reads as 0, which Start
    /// uses to detect a first run.
    /// </summary>
    public static int OneLoginSecond
    {
        get { return PlayerPrefs.GetInt(OneLoginSecondSave); }
        set { PlayerPrefs.SetInt(OneLoginSecondSave, value); }
    }

    public static int OnePlayCount
    {
        get { return PlayerPrefs.GetInt(OnePlayCountSave); }
        set { PlayerPrefs.SetInt(OnePlayCountSave, value); }
    }
    public static int DailyBest
    {
        get { return PlayerPrefs.GetInt(DailyBestSave); }
        set { PlayerPrefs.SetInt(DailyBestSave, value); }
    }
    public static int Year
    {
        get { return PlayerPrefs.GetInt(YearSave); }
        set { PlayerPrefs.SetInt(YearSave, value); }
    }

    public static int Month
    {
        get { return PlayerPrefs.GetInt(MonthSave); }
        set { PlayerPrefs.SetInt(MonthSave, value); }
    }

    public static int Day
    {
        get { return PlayerPrefs.GetInt(DaySave); }
        set { PlayerPrefs.SetInt(DaySave, value); }
    }

    // Use this for initialization
    void Start () {
        // Year 0 means no date has been stored yet, so today becomes the last-played date.
        if (Year == 0)
        {
            Year = System.DateTime.Today.Year;
            Month = System.DateTime.Today.Month;
            Day = System.DateTime.Today.Day;
            PlayerPrefs.Save();
        }
	    // データを更新する
	    string presentDateP = System.DateTime.Today.Year.ToString();
	    // Month and day are padded to two digits so the joined number sorts in calendar order:
	    // month 3 day 7 gives ...0307, which is above month 2 day 28's ...0228.
	    presentDateP += System.DateTime.Today.Month.ToString("00");
	    presentDateP += System.DateTime.Today.Day.ToString("00");
	    int presentDate = int.Parse(presentDateP);

	    // プレイヤーが最後にゲームを起動した日付
	    string yearDateP = Year.ToString();
	    string monthDateP = Month.ToString("00");
	    string dayDateP = Day.ToString("00");
	    string lastDateP = yearDateP + monthDateP + dayDateP;
	    int lastDate = int.Parse(lastDateP);

	    // 現在の日時とプレイヤーが最後にゲームを起動した日付を比較
	    if (presentDate > lastDate)
	    {
            // A later calendar day resets the daily best and moves the stored date forward; an
            // earlier device date changes nothing.
            DailyBest = 0;
	        Year = System.DateTime.Today.Year;
	        Month = System.DateTime.Today.Month;
	        Day = System.DateTime.Today.Day;
            PlayerPrefs.Save();
	    }

	    Debug.Log(presentDate);
	    Debug.Log(lastDate);

        // Session counters restart every time this component starts.
        OneLoginSecond = 0;
        OnePlayCount = 0;
        PlayerPrefs.Save();
    }
	
	// Update is called once per frame
	void Update () {
        // Time.time counts seconds since the game started, so the saved login seconds cover the
        // whole run, not one resume.
        time = Time.time;
    }

    void OnApplicationQuit()
    {
        OneLoginSecond = Mathf.FloorToInt(time);
        PlayerPrefs.Save();

        DataSend();
    }

    void OnApplicationPause( bool pause )
    {
        // Runs on both pausing and resuming, so each of them saves and sends the current total.
        OneLoginSecond = Mathf.FloorToInt(time);
        PlayerPrefs.Save();

        DataSend();
    }

    private void DataSend()
    {
        // Only the type, id, login seconds and play count are filled; every other slot is sent as
        // null.
        Cross.WebService.Service.InsertCommonHistory(
            (int)Cross.CommonHistoryType.UserData,
            Utility.GenerateId,
            null, null,
            LoginTimer.OneLoginSecond,
            LoginTimer.OnePlayCount,
            null, null, null, null,
            null, null, null, null, null, null,
            null, null, null, null,
            null, null, null, null, null,
            null, null, null, null,
            null, null, null, null, null, null, null );
    }
}
