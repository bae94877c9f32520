/*
 * Builds the leaderboard panel for two tabs, best score and total score. Each Generate call marks
 * its tab, shows the player's local score and destroys the previous rows, then requests the list.
 * When the list arrives, it instantiates a RankingItem per row under content and finds the
 * player's own rank by generated id. requestCount is shared by both tabs, so only the newest
 * request's response is drawn. The player's name and total live in PlayerPrefs through the static
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cross.WebService;

public class RankingManager : MonoBehaviour {
    [SerializeField]
	private RankingItem rankingItem;
	[SerializeField]
	private RectTransform content;

	[SerializeField]
	private List<RankingItem> rankingItemList;

	[SerializeField]
	private Image scoreTab;
	
	[SerializeField]
	private Image totalTab;

	[SerializeField]
	private Sprite tab1;

    [SerializeField]
    private Sprite tab2;

	[SerializeField]
	private Text userRankingText;
	
	[SerializeField]
	private Text userYourNumberText;
	
	[SerializeField]
	private Text userScoreText;

    /// <summary>
    /// PlayerPrefs keys behind TotatlScore and UserName; absent keys read as 0 or an empty string.
    /// </summary>
    public const string TotatlScoreSave = "TotalScoreSave";
    public const string UserNameSave = "UserNameSave";
    /// <summary>
    /// Key of the best score shown on the score tab; it is only read here.
    /// </summary>
    public readonly string bestScoreGetKey = "BestScore";

    [SerializeField]
    private InputField inputField;

    // 最後に出したランキング読み込みの番号 (それより前の応答は捨てる)
    private int requestCount;

    public static int TotatlScore
    {
        get { return PlayerPrefs.GetInt( TotatlScoreSave ); }
        set { PlayerPrefs.SetInt( TotatlScoreSave, value ); }
    }

    public static string UserName
    {
        get { return PlayerPrefs.GetString( UserNameSave ); }
        set { PlayerPrefs.SetString( UserNameSave, value ); }
    }

    void OnEnable()
	{
		// The score tab is rebuilt each time the panel is enabled.
		GenerateItemHigh();
	}

    public void NameSet()
    {
        // Empty input is ignored; otherwise the name is stored locally, sent to the server without
        // waiting for a reply, and the list is reloaded at once.
        if (inputField.text.Length > 0)
        {
            UserName = inputField.text;
            Cross.WebService.RankingService.UpdateName(inputField.text, null, null, null); 
            GenerateItemHigh();
            inputField.text = string.Empty;
        }
    }
	
	public void GenerateItemHigh()
	{

        // tab1 marks the active tab and tab2 the inactive one.
        scoreTab.sprite = tab1;
        totalTab.sprite = tab2;
		userRankingText.text = "BESTSCORE RANKING";
		if (string.IsNullOrEmpty(UserName))
		{
			userYourNumberText.text = "YOU : ";
		}
		else
		{
			userYourNumberText.text = UserName + " : ";
		}
		// Set by the response handler when the player's id appears in the list; the lambda
		// captures it.
		bool rankInFlg = false;
		userScoreText.text = PlayerPrefs.GetInt(bestScoreGetKey).ToString();

        if (rankingItemList != null || rankingItemList.Count != 0)
        {
            for (int i = 0, iEnd = rankingItemList.Count; i < iEnd; i++)
            {
                // Old rows are destroyed and the list is replaced before the new request, so the
                // panel stays empty until the response arrives.
                Destroy(rankingItemList[i].gameObject);
            }

            rankingItemList = new List<RankingItem>();
        }

        // Each request takes a new number, so a reply that arrives after a tab switch is dropped.
        // If score request 3 is followed by total request 4, the score reply sees 3 != 4 and
        // returns.
        int request = ++requestCount;
        Cross.WebService.RankingService.LoadRankingScore(m =>
		{
			if (request != requestCount) return;
			if (m == null || m.list.Length == 0 || m.list[0] == null) return;
			for (int i = 0, iEnd = m.list.Length; i < iEnd; i++)
			{
				if (m.list[i] == null) continue;

				// Rank is the position in the returned list, so index 0 shows as 1st.
				if (m.list[i].generateId == Utility.GenerateId)
				{
					if (string.IsNullOrEmpty(UserName))
					{
						userYourNumberText.text = "YOU : " + RankingItem.Ordinal(i + 1);
					}
					else
					{
						userYourNumberText.text = UserName + " : " + RankingItem.Ordinal(i + 1);
					}	

					rankInFlg = true;
				}

                var clone = Instantiate(rankingItem);
                // worldPositionStays false keeps the prefab's local layout under the content rect.
                clone.transform.SetParent(content, false);
                clone.Initialize(i + 1, m.list[i].score.Value, m.list[i].userName, m.list[i].updateDatetime, m.list[i].countryCode);
                rankingItemList.Add(clone);

                // Each clone is switched on only after it is filled.
                clone.gameObject.SetActive(true);
            }

            // When no returned row matches the player's id, the rank shows OUT OF RANGE.
            if (!rankInFlg)
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    userYourNumberText.text = "YOU : OUT OF RANGE";
                }
                else
                {
                    userYourNumberText.text = UserName + " : OUT OF RANGE";
                }
            }

        });

	}

	public void GenerateItemTotal()
	{
		scoreTab.sprite = tab2;
		totalTab.sprite = tab1;
		userRankingText.text = "TOTALSCORE RANKING";
		if (string.IsNullOrEmpty(UserName))
		{
			userYourNumberText.text = "YOU : ";
		}
		else
		{
			userYourNumberText.text = UserName + " : ";
		}
		bool rankInFlg = false;
		// The total tab shows the locally stored running total instead of the best score.
		userScoreText.text = TotatlScore.ToString();

		if (rankingItemList != null || rankingItemList.Count != 0)
		{
			for (int i = 0, iEnd = rankingItemList.Count; i < iEnd; i++)
			{
				Destroy(rankingItemList[i].gameObject);
			}

			rankingItemList = new List<RankingItem>();
		}

        int request = ++requestCount;
        Cross.WebService.RankingService.LoadRankingTotal(m =>
		{
			// Same stale-response check and row building as the score tab, using each row's total
			// value.
			if (request != requestCount) return;
			if (m == null || m.list.Length == 0 || m.list[0] == null) return;

			for (int i = 0, iEnd = m.list.Length; i < iEnd; i++)
			{
				if (m.list[i] == null) continue;


				if (m.list[i].generateId == Utility.GenerateId)
				{  
					if (string.IsNullOrEmpty(UserName))
					{
						userYourNumberText.text = "YOU : " + RankingItem.Ordinal(i + 1);
					}
					else
					{
						userYourNumberText.text = UserName + " : " + RankingItem.Ordinal(i + 1);
					}
					rankInFlg = true;
				}
				var clone = Instantiate(rankingItem);
				clone.transform.SetParent(content, false);
				clone.Initialize(i + 1, m.list[i].total.Value, m.list[i].userName, m.list[i].updateDatetime, m.list[i].countryCode);
				rankingItemList.Add(clone);
				
				clone.gameObject.SetActive(true);
			}

            if (!rankInFlg)
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    userYourNumberText.text = "YOU : OUT OF RANGE";
                }
                else
                {
                    userYourNumberText.text = UserName + " : OUT OF RANGE";
                }
            }
        });

	}
}
