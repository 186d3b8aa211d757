namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class PriceChangeVersion
	{
		public int Id { get; set; }
	}
}
