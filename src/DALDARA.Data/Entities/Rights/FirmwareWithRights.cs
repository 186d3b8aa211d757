/*
 * Adds firmware-specific download logic on top of the base access flag.
 */
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Catalog.Encryption;
using System.Collections.Generic;
using System.Linq;

namespace DALDARA.Data.Entities.Rights
{
	public class FirmwareWithRights : Rights
	{
		public Firmware Firmware { get; set; }

		public IEnumerable<CustomEncryptedFirmware> CustomEncryptedFirmwares { get; set; }

		/// <summary>
		/// True only when at least one encrypted copy has a request with a non-null ResultFile. A
		/// null collection counts as false.
		/// </summary>
		public bool HasDownloadableEncryptedFirmwares => CustomEncryptedFirmwares != null && CustomEncryptedFirmwares.Any(x => x.FirmwareRequest?.ResultFile != null);

		public bool HasEncryptedFirmwares => CustomEncryptedFirmwares != null && CustomEncryptedFirmwares.Any();

		/// <summary>
		/// Both ids come from the first encrypted copy only. They are null when the collection, its
		/// first item or that item's request is missing.
		/// </summary>
		public int? CustomEncryptedFirmwareRequestId => CustomEncryptedFirmwares?.FirstOrDefault()?.FirmwareRequest?.Id;

		public int? CustomEncryptedFirmwareId => CustomEncryptedFirmwares?.FirstOrDefault()?.Id;

		/// <summary>
		/// Requires access, and then either a version that is not marked for encryption or a ready
		/// encrypted copy. A null Version makes the first test null == false, which is false, so
		/// only encrypted copies count.
		/// </summary>
		public bool CanBeDownloaded => IsAccessible && (Firmware.Version?.ShouldBeEncrypted == false || HasDownloadableEncryptedFirmwares);
	}
}
