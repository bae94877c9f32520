using UnityEngine;
namespace Cross
{
	/// <summary>
	/// 独自判定用
	/// StageIdだけだとunion
	/// </summary>
	public enum CommonHistoryType
	{
		/** ステージデータ */
		Stage = 1,
		/** ユーザデータ */
		UserData = 2,
	}
}
