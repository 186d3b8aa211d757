namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class PriceChangeFirmware
	{
		public int Id { get; set; }
	}
}
