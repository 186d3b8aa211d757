namespace DALDARA.Data.Entities.Users
{
	public enum PriceSettingsOptions
	{
		FirmwarePrice,
		DiscountedPrice,
		DoNotShow
	}
}
