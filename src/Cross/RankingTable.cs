/*
 * Holds ranking rows as Status records together with two result flags, built either empty or from
 * a ready array of rows.
 */
namespace Cross
{
	/// <summary>
	/// ランキングデータを保持するためのクラス
	/// </summary>
	public class RankingTable
	{
		/// <summary>
		/// One ranking row: player ids, country, name, score, daily and count values, three free
		/// integer slots and a timestamp.
		/// </summary>
		public class Status
		{
			public string generateId;
			public string publicId;
			public string countryCode;
			public string userName;
			public int score;
			public int daily;
			public int count;
			public int int01;
			public int int02;
			public int int03;
			public System.DateTime dateTime;
			
			public Status()
			{
				
			}
			
			public Status( string generateId, string publicId, string countryCode, string userName, int score, int daily, int count, int int01, int int02, int int03, System.DateTime dateTime )
			{
				this.generateId = generateId;
				this.publicId = publicId;
				this.countryCode = countryCode;
				this.userName = userName;
				this.score = score;
				this.daily = daily;
				this.count = count;
				this.int01 = int01;
				this.int02 = int02;
				this.int03 = int03;
				this.dateTime = dateTime;
			}

		}
		
		/// <summary>
		/// ステータスリスト
		/// </summary>
		public Status[] list;

		/// <summary>
		/// 操作成功時
		/// </summary>
		public bool status;			

		/// <summary>
		/// 0件
		/// </summary>
		public bool eof;
		
		/// <summary>
		/// 初期化
		/// </summary>
		public RankingTable()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public RankingTable(params RankingTable.Status[] status)
		{
			// Stores the params array itself, so later changes to a passed array show here.
			// Calling with no arguments gives an empty array rather than null.
			this.list = status;
		}
	}

}
