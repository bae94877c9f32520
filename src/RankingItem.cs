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
		numberText.text = number + "th";
		scoreText.text = string.Empty + score.ToString();
		if(string.IsNullOrEmpty(name)){
			nameText.text = "NO NAME";
		}else{
			nameText.text = name;
		}
		
		DateText.text = string.Empty + date.Year + "-"+ date.Month + "-"+ date.Day + " "+ date.Hour + ":" +date.Minute;
        countryText.text = country;
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
