namespace DALDARA.Data.Entities.Catalog.Prices
{
	public class FirmwarePriceChange
	{
		public Firmware Firmware { get; set; }
		public decimal OldPrice { get; set; }
		public decimal NewPrice { get; set; }
	}
}
