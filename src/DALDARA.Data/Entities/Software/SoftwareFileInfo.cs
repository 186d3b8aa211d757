/*
 * Holds a software file's name and its length in bytes.
 */
namespace DALDARA.Data.Entities.Software
{
	public class SoftwareFileInfo
	{
		public string FileName { get; set; }

		public long FileLength { get; set; }
	}
}
