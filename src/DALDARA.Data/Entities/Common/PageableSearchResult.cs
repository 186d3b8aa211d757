/*
 * Groups one paged result per catalog level, as AdminPageableSearchResult does, but each item
 * carries the user's access rights alongside the entity.
 */
using DALDARA.Data.Entities.Catalog;
using DALDARA.Data.Entities.Rights;

namespace DALDARA.Data.Entities.Common
{
	public class PageableSearchResult
	{
		public SearchResultViewModel<BrandWithRights> Brands { get; set; }

		public SearchResultViewModel<PcmWithRights> Pcms { get; set; }

		public SearchResultViewModel<ModelWithRights> Models { get; set; }

		public SearchResultViewModel<VersionWithRights> Versions { get; set; }

		public SearchResultViewModel<FirmwareWithRights> Firmwares { get; set; }
	}
}
