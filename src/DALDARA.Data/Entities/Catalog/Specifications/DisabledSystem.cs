namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public class DisabledSystem
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
