/*
 * The JSON reply of user/register and user/login: the server-issued ID and a numeric user ID.
 */
namespace Cross.WebService
{
	public class User : UtilityJsonObject
	{
		public string generateId;
		public int userId;
	}
}
