/*
 * Holds an author's id, email and full name.
 */
namespace DALDARA.Data.Entities.Users
{
	public class AuthorInfo
	{
		public int Id { get; set; }

		public string Email { get; set; }

		public string FullName { get; set; }
	}
}
