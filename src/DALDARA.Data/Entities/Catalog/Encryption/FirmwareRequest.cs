namespace DALDARA.Data.Entities.Catalog.Encryption
{
	public class FirmwareRequest
	{
		public int Id { get; set; }
		public File.File ResultFile { get; set; }
	}
}
