/*
 * Wraps each server route as a POST that starts at once, sending either the stored GenerateId or
 * the device details. Routes with a typed callback go through Request, which passes the parsed
 * reply to that callback from finally, so the callback gets null after an error.
 * InsertCommonHistory sends its form and ignores the outcome.
 */
using System;

namespace Cross.WebService
{
	/// <summary>
	/// ユーザー・メイン・履歴関係の通信を管理するクラス
	/// </summary>
	public class Service
	{
		private const string BaseUrl = "http://ranking.example:8080/CrossLineWeb/rest/";

		public static JsonOperation UserRegister(Action<User> result)
		{
			return Request("user/register", result,
			               "country_code", Utility.CountryCode,
			               "app_ver", Utility.VersionCode,
			               "model", Utility.DeviceModel);
		}

		/// <summary>
		/// 未登録の generateId なら generateId の無い User が返る
		/// </summary>
		public static JsonOperation UserLogin(Action<User> result)
		{
			return Request("user/login", result, "generateId", Utility.GenerateId);
		}

		public static JsonOperation UpdateUserDailyHistory(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return Post("user/updateDailyHistory", success, failure, @finally, "generateId", Utility.GenerateId);
		}

		public static JsonOperation LoadMain(Action<Main> result)
		{
			return Request("main/loadMain", result, "generateId", Utility.GenerateId);
		}

		/// <summary>
		/// 共通履歴を追加する。values[i] は "int01" から順に送る（null は送らない）
		/// </summary>
		public static JsonOperation InsertCommonHistory(int type, string generateId, params int?[] values)
		{
			// Two slots for type and generate_id, then one key and value pair per value. For
			// example, values (5, null) give an array of 8 that sends int01=5, while int02 is
			// dropped by JsonManager.Create because it is null.
			object[] keyValues = new object[4 + values.Length * 2];
			keyValues[0] = "type";
			keyValues[1] = type;
			keyValues[2] = "generate_id";
			keyValues[3] = generateId;
			for (int i = 0; i < values.Length; i++)
			{
				keyValues[4 + i * 2] = "int" + (i + 1).ToString("00");
				keyValues[5 + i * 2] = values[i];
			}
			return Post("history/insertCommonHistory", null, null, null, keyValues);
		}

		/// <summary>
		/// 通信終了後に result を呼ぶ（失敗時は null）
		/// </summary>
		private static JsonOperation Request<T>(string route, Action<T> result, params object[] keyValues)
		{
			return Post(route, null, null, jo => result(jo.GetJson<T>()), keyValues);
		}

		private static JsonOperation Post(string route, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues)
		{
			JsonOperation func = JsonManager.Create(BaseUrl + route, success, failure, @finally, keyValues);
			// The operation has already started when it is returned, so callers may ignore it.
			func.Start();
			return func;
		}
	}
}
