/*
 * The JSON reply of main/loadMain: an array of records, each holding an int02 that may be null.
 */
namespace Cross.WebService
{
	public class Main : UtilityJsonObject
	{
		public Data[] data;

		public class Data
		{
			public int? int02;
		}
	}
}
