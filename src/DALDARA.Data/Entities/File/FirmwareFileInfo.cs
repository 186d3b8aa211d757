namespace DALDARA.Data.Entities.File
{
	public class FirmwareFileInfo
	{
		public long FileLength { get; set; }
		public string FullName { get; set; }
		public string Hash { get; set; }
	}
}
