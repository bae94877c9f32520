/*
 * Shape of a ranking response parsed from JSON: a list of rows whose numeric fields are nullable,
 * so any row may lack them.
 */
using System;

namespace Cross.WebService
{
	/// <summary>
	/// Rankingデータを保持するクラス
	/// </summary>
	[Serializable]
	public class Ranking : UtilityJsonObject
	{
		public Status[] list;

		public class Status
		{
			public string generateId;
			public string countryCode;
			public string userName;
			public int? score;
			public int? daily;
			public int? total;
			public int? int01;
			public int? int02;
			public int? int03;
			public DateTime updateDatetime;
		}
	}
}
