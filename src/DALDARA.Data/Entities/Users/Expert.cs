/*
 * Adds nothing to User. DaldaraUser derives from it.
 */
namespace DALDARA.Data.Entities.Users
{
	public class Expert : User
	{
	}
}
