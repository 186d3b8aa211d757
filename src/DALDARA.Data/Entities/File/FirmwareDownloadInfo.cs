namespace DALDARA.Data.Entities.File
{
	public class FirmwareDownloadInfo
	{
		public int FirmwareDownloadId { get; set; }
		public string ValidationCode { get; set; }
	}
}
