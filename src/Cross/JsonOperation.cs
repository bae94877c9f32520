/*
 * Start runs Request on JsonManager's object, which survives scene loads, so a reply still arrives
 * after the scene changes. Each callback receives this operation and reads the reply through
 * GetJson.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// 1回分の通信。Start で送信し、終了後に success か failure、最後に finally を呼ぶ
	/// </summary>
	public class JsonOperation
	{
		private readonly string url;
		private readonly WWWForm form;
		private readonly Action<JsonOperation> success;
		private readonly Action<JsonOperation> failure;
		private readonly Action<JsonOperation> @finally;
		/// <summary>
		/// Stays null until Start runs Request, so calling GetJson before Start gives default.
		/// </summary>
		private WWW www;

		internal JsonOperation(string url, WWWForm form, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			this.url = url;
			this.form = form;
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
		}

		public void Start()
		{
			JsonManager.Instance.StartCoroutine(Request());
		}

		private IEnumerator Request()
		{
			www = new WWW(url, form);
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				if (success != null)
				{
					success(this);
				}
			}
			else
			{
				Debug.Log(www.error);
				if (failure != null)
				{
					failure(this);
				}
			}

			if (@finally != null)
			{
				@finally(this);
			}
		}

		/// <summary>
		/// 受信した JSON を T に変換する。通信が成功していなければ null
		/// </summary>
		public T GetJson<T>()
		{
			// default(T) is null for the reply classes User and Main, so a Request callback
			// receives null after any network error.
			if (www == null || !www.isDone || !string.IsNullOrEmpty(www.error))
			{
				return default(T);
			}
			return JsonMapper.ToObject<T>(www.text);
		}
	}
}
