/*
 * Adds personal, contact, role-flag and pricing fields to a user.
 */
namespace DALDARA.Data.Entities.Users
{
	public class DaldaraUser : Expert
	{
		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Patronymic { get; set; }

		/// <summary>
		/// Prefers FullName. When FullName is null, it joins last, first and patronymic with
		/// spaces, and null parts become empty strings. For example, "L", "F" and null give "L F ".
		/// </summary>
		public override string DisplayName => FullName ?? LastName + " " + FirstName + " " + Patronymic;

		public string FullName { get; set; }

		public string Nickname { get; set; }

		public bool IsBanned { get; set; }

		public bool IsBannedByAuthor { get; set; }

		public bool IsAdmin { get; set; }

		public bool IsPartner { get; set; }

		public string PhoneNumber { get; set; }

		public decimal? PersonalDiscountRate { get; set; }

		public string CarServiceName { get; set; }

		public string Site { get; set; }

		public int? AuthorInfoId { get; set; }

		public string AuthorName { get; set; }

		/// <summary>
		/// Falls back to an empty string when DisplayName returns null.
		/// </summary>
		public string AuthorDisplayName => DisplayName ?? "";
	}
}
