/*
 * Records one firmware download: the user, the firmware's full catalog path, and the time.
 */
using System;


namespace DALDARA.Data.Entities.FirmwareDownload
{
	public class FirmwareDetailedDownload
	{
		public int Id { get; set; }

		public int DaldaraUserId { get; set; }

		public string DaldaraUserFullName { get; set; }

		public string FirmwareName { get; set; }

		public string VersionName { get; set; }

		public string PcmName { get; set; }

		public string ModelName { get; set; }

		public string BrandName { get; set; }

		public DateTime DateDownload { get; set; }
	}
}
