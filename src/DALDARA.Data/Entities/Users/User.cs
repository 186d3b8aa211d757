/*
 * Base user, with id, login, role and price settings.
 */
namespace DALDARA.Data.Entities.Users
{
	public class User
	{
		public int Id { get; set; }

		public string Login { get; set; }

		/// <summary>
		/// Falls back to Login. DaldaraUser overrides it to prefer a person's name.
		/// </summary>
		public virtual string DisplayName => this.Login;

		public Roles Role { get; set; }

		public PriceSettings PriceSettings { get; set; }
	}
}
