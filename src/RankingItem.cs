/*
 * Fills one leaderboard row's texts and formats ranks as English ordinals.
 */
using Cross.WebService;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankingItem : MonoBehaviour 
{
	
	[SerializeField]
	private Text numberText;
	
	[SerializeField]
	private Text scoreText;
	
	[SerializeField]
	private Text nameText;

    [SerializeField]
    private Text DateText;
    
    [SerializeField]
    private Text countryText;




	/// <summary>
	/// 初期化
	/// </summary>
    public void Initialize(int number, int score, string name, DateTime date, string country)
    {
		numberText.text = Ordinal(number);
		scoreText.text = score.ToString();
		// An empty or null name shows as NO NAME.
		if(string.IsNullOrEmpty(name)){
			nameText.text = "NO NAME";
		}else{
			nameText.text = name;
		}
		
		// Parts are not zero-padded, so a time of 9:05 shows as 9:5.
		DateText.text = date.Year + "-"+ date.Month + "-"+ date.Day + " "+ date.Hour + ":" +date.Minute;
        countryText.text = country;
    }

	/// <summary>
	/// 順位に序数を付ける (1st, 2nd, 3rd, 4th ... 11th ... 21st)
	/// </summary>
	public static string Ordinal(int number)
	{
		string[] suffix = { "th", "st", "nd", "rd" };
		// The last digit picks the suffix unless the tens digit is 1: 11, 12 and 113 give th, 22
		// gives nd, and 0 or 4 to 9 give th.
		int one = number % 10;
		return number + (number % 100 / 10 == 1 || one > 3 ? "th" : suffix[one]);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
