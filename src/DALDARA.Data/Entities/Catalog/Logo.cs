namespace DALDARA.Data.Entities.Catalog
{
	public class Logo
	{
		public int Id { get; set; }
	}
}
