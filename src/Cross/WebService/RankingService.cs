/*
 * Static wrappers for the ranking web service. Each call builds a JsonOperation through
 * JsonManager.Create from an endpoint, the caller's success, failure and finally callbacks, and
 * alternating key/value post fields, then starts it at once and returns it. Updates keyed on a
 * generated id fail early when that id is empty: failure and finally get null and nothing is sent.
 * The load methods can also adapt a plain Action<Ranking> by parsing the finished operation's
 * JSON.
 */
using UnityEngine;
using Cross;
using System;



namespace Cross.WebService
{
    /// <summary>
    /// ランキング関係の通信を管理するクラス
    /// </summary>
    public class RankingService
    {
        /// <summary>
        /// テーブルを更新するかどうかのフラグ
        /// </summary>
        private const bool UpdateRankingTable = false;

        /// <summary>
        /// ランキング情報を取得
        /// </summary>
        public static Ranking Ranking { private set; get; }

        /// <summary>
        /// ランキングテーブル情報を取得
        /// </summary>
        public static RankingTable RankingTable { private set; get; }

        /// <summary>
        /// オンライン状態を設定
        /// </summary>
        public static bool IsConnect { get; set; }

        /// <summary>
        /// 自分のスコアを最高得点に更新をする
        /// </summary>
        /// <param name="value">スコア</param>
        public static JsonOperation UpdateScore(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Uses the device's own generated id from Utility.
			return UpdateScore(Utility.GenerateId, value, success, failure, @finally);
		}

        /// <summary>
        /// 指定の generateId のスコアを最高得点に更新をする
        /// </summary>
        /// <param name="generateId">変更する任意の generateId</param>
        /// <param name="value">スコア</param>
        public static JsonOperation UpdateScore( string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally )
		{
			// Index 1 selects the score column in UpdateInt's switch.
			return UpdateInt(1, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt(int index, string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Only index 1 has an endpoint; any other index returns null without sending or
			// calling any callback.
			switch (index)
			{
			case 1:
				return UpdateInt("http://ranking.example:8080/CrossLineWeb/rest/ranking/updateScore",
				                 "score",
				                 generateId,
				                 value, success, failure, @finally);
			}

			return null;
		}

        public static JsonOperation UpdateInt( string url, string post, string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally )
        {
			JsonOperation func = null;
            // An empty id short-circuits: failure and then finally run synchronously with null,
            // and the method returns null, so the callbacks must accept a null operation.
            if (string.IsNullOrEmpty(generateId))
            {
				if (failure != null)
				{	
					failure(null);
				}

				if (@finally != null)
				{
					@finally(null);
				}
            }
            else
            {
				// Fields go as name/value pairs: generateId, then the column named by post with
				// the value as decimal text; post "score" with value 1200 sends score=1200.
				func = JsonManager.Create(url,
					 success, failure, @finally,
                     "generateId",
                     generateId,
					 post,
                     value.ToString());

				// Sending starts immediately; the returned operation is the one the callbacks
				// receive.
				func.Start();
            }
			return func;
        }

        /// <summary>
        /// 自分のスコアを最高得点に更新をする
        /// </summary>
        /// <param name="value">スコア</param>
        public static JsonOperation UpdateTotal( int total, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally )
        {
			JsonOperation func = null;
            // Same empty-id check as UpdateInt, made against the device's own id.
            if (string.IsNullOrEmpty(Utility.GenerateId))
            {
                if (failure != null)
                {
                    failure(null);
                }

                if (@finally != null)
                {
                    @finally(null);
                }
            }
            else
            {
				// Posts the total as text under the total field.
				func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/updateTotal",
                    success, failure, @finally,
                    "generateId",
                    Utility.GenerateId,
                    "total",
                    total.ToString());

				func.Start();
            }
			return func;
        }

        /// <summary>
        /// ランキングの項目を追加する
        /// </summary>
		/// <param name="userName">ユーザー名</param>
		/// <param name="score">スコア</param>
		/// <param name="daily">デイリースコア</param>
		/// <param name="count">カウント</param>
		/// <param name="int01..03">任意の整数を 3つまで保存可能</param>
		/// <param name="success">通信成功時に共されるメソッド</param>
		/// <param name="failure">途中で通信切断された場合に呼ばれるメソッド</param>
		/// <param name="finally">接続完了後に呼ばれるメソッド</param>
		public static JsonOperation InsertRanking(
            string userName, int? score, int? daily, int? count,
            int? int01, int? int02, int? int03,
            Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally )
        {
			// Unlike the update calls, this makes no id check. All fields use snake_case keys,
			// count is sent under total, the nullable ints are passed as they are, and app_ver,
			// model and order 1 are added to every insert.
			JsonOperation func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/replaceRanking",
			                                        success, failure, @finally,
			                                        "generate_id", Utility.GenerateId,
			                                        "country_code", Utility.CountryCode,
            								        "user_name", userName,
            								        "score", score,
            								        "daily", daily,
            								        "total", count,
			                                        "int01", int01,
			                                        "int02", int02,
			                                        "int03", int03,
			                                        // 固定値
			                                        "app_ver", Utility.VersionCode,
			                                        "model", Utility.DeviceModel,
			                                        "order", 1);



			func.Start();
			return func;
        }

        /// <summary>
        /// ランキングの項目を追加する
        /// </summary>
        /// <param name="userName">ユーザー名</param>
        /// <param name="score">スコア</param>
        /// <param name="daily">デイリースコア</param>
        /// <param name="count">カウント</param>
        /// <param name="int01..03">任意の整数を 3つまで保存可能</param>
        /// <param name="success">通信成功時に共されるメソッド</param>
        /// <param name="failure">途中で通信切断された場合に呼ばれるメソッド</param>
        /// <param name="finally">接続完了後に呼ばれるメソッド</param>
        public static JsonOperation InsertRankingDebug(
            string generateId,
            string userName,
            int? score, int? daily, int? count,
            int? int01, int? int02, int? int03,
            Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
            // Same request as InsertRanking, except that the generated id comes from the caller,
            // so rows can be written for any id.
            JsonOperation func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/replaceRanking",
                                                    success, failure, @finally,
                                                    "generate_id", generateId,
                                                    "country_code", Utility.CountryCode,
                                                    "user_name", userName,
                                                    "score", score,
                                                    "daily", daily,
                                                    "total", count,
                                                    "int01", int01,
                                                    "int02", int02,
                                                    "int03", int03,
                                                    // 固定値
                                                    "app_ver", Utility.VersionCode,
                                                    "model", Utility.DeviceModel,
                                                    "order", 1);
            func.Start();
            return func;
        }

        /// <summary>
        /// 名前を更新
        /// </summary>
        /// <param name="name"></param>
        public static JsonOperation UpdateName(string name, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
        {
			JsonOperation func = null;
            // An empty device id means no request is sent: failure and finally get null, and null
            // is returned.
            if (string.IsNullOrEmpty(Utility.GenerateId))
            {
                if (failure != null)
                {
                    failure(null);
                }

                if (@finally != null)
                {
                    @finally(null);
                }
            }
            else
            {
				// This endpoint takes the camelCase keys generateId and userName.
				func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/updateRankingName",
                    success, failure, @finally,
                    "generateId", Utility.GenerateId,
                    "userName", name);
				func.Start();
            }
			return func;
        }

        /// <summary>
        /// ランキングを取得する
        /// </summary>
        public static void LoadRanking()
        {
            // Starts the score and total loads together; each handler returns early when the
            // result is null, empty or starts with a null row.
            LoadRankingScore(m =>
            {
                if (m == null || m.list.Length == 0 || m.list[0] == null) return;

                // 成功したときの処理
                Debug.Log("TEST");

            });

            LoadRankingTotal(m =>
            {
                if (m == null || m.list.Length == 0 || m.list[0] == null) return;

                // 成功したときの処理
                Debug.Log("TEST");

            });
        }

		public static JsonOperation LoadRankingScore()
		{
			// With no result handler, the request is still sent and the parsed result is dropped.
			return LoadRankingScore(null);
		}

		public static JsonOperation LoadRankingScore(Action<Ranking> result)
		{

			// Wraps the typed handler: it parses the operation's JSON as Ranking, or passes null
			// when no operation object arrived, so result must handle null.
			Action<JsonOperation> action = (jo) =>
			{
				var rank = jo != null ? jo.GetJson<Ranking>() : null;
				if (result != null)
				{
					result(rank);
				}
			};

			// The wrapper goes in the finally slot with no success or failure handler, so result
			// is driven by the finally callback rather than by success.
			return LoadRankingScore(null, null, action);
		}

		public static JsonOperation LoadRankingScore(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// A null id array means no id filter, so the id field is sent empty.
			return LoadRankingScore(success, failure, @finally, null);
		}
		
		public static JsonOperation LoadRankingScore(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			// Joins ids with underscores: {3, 7, 12} becomes "3_7_12", and a null or empty array
			// sends an empty string.
			string idParam = string.Empty;
			if (id != null && id.Length > 0)
			{
				for (int i = 0, iEnd = id.Length; i < iEnd; i++)
				{
					if (string.IsNullOrEmpty(idParam))
					{
						idParam += id[i];
					}
					else
					{
						idParam += "_" + id[i];
					}
				}
				
			}

			// Sends the joined string under the single id field to the high-score list endpoint.
			JsonOperation func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/loadRankingHigh", success, failure, @finally,
			                                        "id", idParam);
			func.Start();

			return func;
		}



		public static JsonOperation LoadRankingTotal()
		{
			return LoadRankingTotal(null);
		}
		
		public static JsonOperation LoadRankingTotal(Action<Ranking> result)
		{
			
			// Same adapter as LoadRankingScore, fed by the total list instead.
			Action<JsonOperation> action = (jo) =>
			{
				var rank = jo != null ? jo.GetJson<Ranking>() : null;
				if (result != null)
				{
					result(rank);
				}
			};
			
			return LoadRankingTotal(null, null, action);
		}
		
		public static JsonOperation LoadRankingTotal(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return LoadRankingTotal(success, failure, @finally, null);
		}
		
		public static JsonOperation LoadRankingTotal(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			// Joins ids in the same way as the score load; only the endpoint differs.
			string idParam = string.Empty;
			if (id != null && id.Length > 0)
			{
				for (int i = 0, iEnd = id.Length; i < iEnd; i++)
				{
					if (string.IsNullOrEmpty(idParam))
					{
						idParam += id[i];
					}
					else
					{
						idParam += "_" + id[i];
					}
				}
				
			}
			
			JsonOperation func = JsonManager.Create("http://ranking.example:8080/CrossLineWeb/rest/ranking/loadRankingTotal", success, failure, @finally,
			                                        "id", idParam);
			func.Start();
			
			return func;
		}
    }
}
