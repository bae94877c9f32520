/*
 * Supplies the values that the web requests send about the user and the device: the server-issued
 * ID, stored in PlayerPrefs and saved as soon as it is set, the current region's two-letter
 * country code, this assembly's version and the OS description.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 端末とユーザーの情報を取得するクラス
/// </summary>
public static class Utility
{
	private const string GenerateIdKey = "GenerateId";

	/// <summary>
	/// サーバーが発行したユーザーID（PlayerPrefs に保存）
	/// </summary>
	public static string GenerateId
	{
		get { return PlayerPrefs.GetString(GenerateIdKey); }
		set
		{
			PlayerPrefs.SetString(GenerateIdKey, value);
			PlayerPrefs.Save();
		}
	}

	public static string CountryCode
	{
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}

	public static string VersionCode
	{
		get { return typeof(Utility).Assembly.GetName().Version.ToString(); }
	}

	public static string DeviceModel
	{
		get { return RuntimeInformation.OSDescription; }
	}
}
