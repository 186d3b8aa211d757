namespace DALDARA.Data.Entities.Catalog
{
	public class Brand
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
