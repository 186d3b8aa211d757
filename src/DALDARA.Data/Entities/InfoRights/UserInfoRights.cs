/*
 * Pairs a user's id and full name with that user's InfoRights.
 */
namespace DALDARA.Data.Entities.InfoRights
{
	public class UserInfoRights
	{
		public int UserId { get; set; }

		public string FullName { get; set; }

		public InfoRights InfoRights { get; set; }
	}
}
