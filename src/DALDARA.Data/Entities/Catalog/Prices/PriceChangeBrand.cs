namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class PriceChangeBrand
	{
		public int Id { get; set; }
	}
}
