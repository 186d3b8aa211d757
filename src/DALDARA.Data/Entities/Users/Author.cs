namespace DALDARA.Data.Entities.Users
{
	/// <summary>
	/// An author carries the same fields as a DaldaraUser.
	/// </summary>
	public class Author : DaldaraUser
	{
	}
}
