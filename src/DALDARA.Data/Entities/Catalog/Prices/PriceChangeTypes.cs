namespace DALDARA.Data.Entities.Catalog.Prices
{
	public enum PriceChangeTypes
	{
		Percent,
		Amount
	}
}
