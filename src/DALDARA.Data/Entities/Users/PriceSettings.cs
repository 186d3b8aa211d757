/*
 * Holds an optional pricing option and coefficient.
 */
namespace DALDARA.Data.Entities.Users
{
	public class PriceSettings
	{
		public PriceSettingsOptions? Option { get; set; }

		public decimal? Coefficient { get; set; }
	}
}
