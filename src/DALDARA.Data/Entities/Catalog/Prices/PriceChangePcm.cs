namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class PriceChangePcm
	{
		public int Id { get; set; }
	}
}
