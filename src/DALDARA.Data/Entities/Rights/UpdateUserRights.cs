/*
 * Carries one user's id with the full set of rights to apply: one collection per catalog level
 * from brand to firmware, plus the rights for util PCM functions. Each collection holds
 * entity-and-rights wrappers, not bare ids.
 */
using System.Collections.Generic;

namespace DALDARA.Data.Entities.Rights
{
	public class UpdateUserRights
	{
		public int DaldaraUserId { get; set; }

		public IEnumerable<BrandWithRights> BrandsWithRights { get; set; }

		public IEnumerable<PcmWithRights> PcmsWithRights { get; set; }

		public IEnumerable<ModelWithRights> ModelsWithRights { get; set; }

		public IEnumerable<VersionWithRights> VersionsWithRights { get; set; }

		public IEnumerable<FirmwareWithRights> FirmwaresWithRights { get; set; }

		public IEnumerable<UtilPcmFunctionWithRights> UtilPcmFunctionsWithRights { get; set; }
	}
}
