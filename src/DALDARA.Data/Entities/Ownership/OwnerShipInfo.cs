/*
 * Holds an owner's user id and name with a comment.
 */
namespace DALDARA.Data.Entities.Ownership
{
	public class OwnerShipInfo
	{
		public int UserId { get; set; }

		public string UserName { get; set; }

		public string Comment { get; set; }
	}
}
