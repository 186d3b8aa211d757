namespace DALDARA.Data.Entities.File
{
	public class CertificateFileInfo
	{
		public long FileLength { get; set; }
		public string FileName { get; set; }
	}
}
