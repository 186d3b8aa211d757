/*
 * Holds a per-user download count alongside the user's id and name.
 */
namespace DALDARA.Data.Entities.FirmwareDownload
{
	public class FirmwareDownload
	{
		public int DaldaraUserId { get; set; }

		public string DaldaraUserFullName { get; set; }

		public int Count { get; set; }
	}
}
