namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public class SupportedFlasher
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
