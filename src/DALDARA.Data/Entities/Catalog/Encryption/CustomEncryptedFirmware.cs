namespace DALDARA.Data.Entities.Catalog.Encryption
{
	public class CustomEncryptedFirmware
	{
		public int Id { get; set; }
		public FirmwareRequest FirmwareRequest { get; set; }
	}
}
