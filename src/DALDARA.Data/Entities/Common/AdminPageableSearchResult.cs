/*
 * Groups one paged result per catalog level (brand, PCM, model, version and firmware), each
 * holding plain catalog entities with no rights attached.
 */
using DALDARA.Data.Entities.Catalog;

namespace DALDARA.Data.Entities.Common
{
	public class AdminPageableSearchResult
	{
		public SearchResultViewModel<Brand> Brands { get; set; }

		public SearchResultViewModel<Pcm> Pcms { get; set; }

		public SearchResultViewModel<Model> Models { get; set; }

		public SearchResultViewModel<Version> Versions { get; set; }

		public SearchResultViewModel<Firmware> Firmwares { get; set; }
	}
}
