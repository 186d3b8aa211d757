/*
 * Holds one flat search hit that can describe a brand, PCM, model, version or firmware. Each
 * deeper constructor chains to the one above it and adds that level's parent ids and names. The
 * chain runs 173 to 167 to 160 to 154 to 146, so the firmware-level constructor fills every level.
 * Fields a constructor does not take keep their defaults: 0 for ids, null for names and
 * references, and false for flags. The remaining properties, such as file and encryption details,
 * are set after construction.
 */
using System;
using DALDARA.Data.Entities.File;
using DALDARA.Data.Entities.Catalog.Specifications;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Users;


namespace DALDARA.Data.Entities.Common
{
	public class SearchResult
	{
		public int BrandId { get; set; }

		public string BrandName { get; set; }

		public int PcmId { get; set; }

		public string PcmName { get; set; }

		public int ModelId { get; set; }

		public string ModelName { get; set; }

		public int VersionId { get; set; }

		public string VersionName { get; set; }

		public int Id { get; set; }

		public string Name { get; set; }

		public bool Bought { get; set; }

		public DateTime? LicensedUntil { get; set; }

		public decimal Price { get; set; }

		public string Description { get; set; }

		public Author Author { get; set; }

		/// <summary>
		/// Returns -1 instead of throwing when no Author is attached, so callers can compare ids
		/// without a null check.
		/// </summary>
		public int AuthorId => Author?.Id ?? -1;

		public long? Offset { get; set; }

		public string FileName { get; set; }

		public int FileId { get; set; }

		public bool IsStock { get; set; }

		public int? LogoId { get; set; }

		public FileData Logo { get; set; }

		public long? Size { get; set; }

		public string Extension { get; set; }

		public FirmwareSpecifications FirmwareSpecifications { get; set; }

		public UtilPcm UtilPcm { get; set; }

		public bool CanBeDownloaded { get; set; }

		public int? CustomEncryptedFirmwareId { get; set; }

		public int? CustomEncryptedFirmwareRequestId { get; set; }

		public bool HasEncryptedFirmwares { get; set; }

		public bool ShouldBeEncrypted { get; set; }

		public DateTime? FileUpdatedAt { get; set; }

		/// <summary>
		/// Sets only the hit's own identity and purchase state. BrandId, PcmId, ModelId and
		/// VersionId stay 0.
		/// </summary>
		public SearchResult(int id, string name, bool bought, DateTime? licensedUntil)
		{
			this.Id = id;
			this.Name = name;
			this.Bought = bought;
			this.LicensedUntil = licensedUntil;
		}

		public SearchResult(int id, string name, bool bought, DateTime? licensedUntil, int brandId, string brandName) : this(id, name, bought, licensedUntil)
		{
			this.BrandId = brandId;
			this.BrandName = brandName;
		}

		/// <summary>
		/// This overload takes utilPcm third, unlike its neighbours, which take it last or not at
		/// all. Match arguments by position with care.
		/// </summary>
		public SearchResult(int id, string name, UtilPcm utilPcm, bool bought, DateTime? licensedUntil, int brandId, string brandName, int pcmTypeId, string pcmTypeName) : this(id, name, bought, licensedUntil, brandId, brandName)
		{
			this.PcmId = pcmTypeId;
			this.PcmName = pcmTypeName;
			this.UtilPcm = utilPcm;
		}

		public SearchResult(int id, string name, bool bought, DateTime? licensedUntil, int brandId, string brandName, int pcmTypeId, string pcmTypeName, int modelId, string modelName, UtilPcm utilPcm) : this(id, name, utilPcm, bought, licensedUntil, brandId, brandName, pcmTypeId, pcmTypeName)
		{
			this.ModelId = modelId;
			this.ModelName = modelName;
		}

		/// <summary>
		/// The size, extension and specifications arguments are optional and default to null, so a
		/// version-level hit can omit them.
		/// </summary>
		public SearchResult(int id, string name, bool bought, DateTime? licensedUntil, decimal price, string description, int brandId, string brandName, int pcmTypeId, string pcmTypeName, int modelId, string modelName, UtilPcm utilPcm, int versionId, string versionName, long? size = null, string extension = null, FirmwareSpecifications firmwareSpecifications = null) : this(id, name, bought, licensedUntil, brandId, brandName, pcmTypeId, pcmTypeName, modelId, modelName, utilPcm)
		{
			this.Price = price;
			this.Description = description;
			this.VersionId = versionId;
			this.VersionName = versionName;
			this.Size = size;
			this.Extension = extension;
			this.FirmwareSpecifications = firmwareSpecifications;
		}
	}
}
