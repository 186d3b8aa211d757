namespace DALDARA.Data.Entities.File
{
	public class FileData
	{
		public byte[] Contents { get; set; }
		public string FileName { get; set; }
	}
}
