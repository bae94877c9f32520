/*
 * Each type argument keeps its own static reference, which MainManagerBase.Awake sets.
 */
namespace Cross
{
	/// <summary>
	/// 型ごとに1つのインスタンスを保持するクラス
	/// </summary>
	public class Singleton<T> where T : class
	{
		/// <summary>
		/// Null until set; each later set replaces it.
		/// </summary>
		public static T Instance { get; set; }
	}
}
