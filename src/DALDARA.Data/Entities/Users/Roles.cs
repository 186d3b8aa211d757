namespace DALDARA.Data.Entities.Users
{
	public enum Roles
	{
		Expert,
		Author,
		Admin
	}
}
