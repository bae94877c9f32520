using System;

namespace Cross
{
	/// <summary>
	/// サーバーから受け取る JSON データの基底クラス
	/// </summary>
	[Serializable]
	public class UtilityJsonObject
	{
	}
}
