/*
 * Turns alternating key and value arguments into a form request, and keeps one hidden object,
 * recreated on demand and kept across scene loads, on which the request coroutines run.
 */
using System;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// 通信を作成し、そのコルーチンを動かすクラス
	/// </summary>
	public class JsonManager : MonoBehaviour
	{
		private static JsonManager instance;

		internal static JsonManager Instance
		{
			get
			{
				// 破棄されていた場合も作り直す
				if (instance == null)
				{
					instance = new GameObject("JsonManager").AddComponent<JsonManager>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		/// <summary>
		/// key, value の組をフォームにして url へ送る通信を作る（値が null の組は送らない）
		/// </summary>
		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues)
		{
			WWWForm form = new WWWForm();
			// For example, ("a", 1, "b", null) sends only a=1, using ToString; an odd count throws
			// IndexOutOfRangeException at the last key.
			for (int i = 0; i < keyValues.Length; i += 2)
			{
				if (keyValues[i + 1] != null)
				{
					form.AddField((string)keyValues[i], keyValues[i + 1].ToString());
				}
			}
			return new JsonOperation(url, form, success, failure, @finally);
		}
	}
}
