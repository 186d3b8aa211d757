/*
 * Holds one discount tier: a firmware count and its rate.
 */
namespace DALDARA.Data.Entities.Pricings
{
	public class Discount
	{
		public int NumberFirmware { get; set; }

		public decimal Rate { get; set; }
	}
}
