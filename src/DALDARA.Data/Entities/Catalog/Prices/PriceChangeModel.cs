namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class PriceChangeModel
	{
		public int Id { get; set; }
	}
}
