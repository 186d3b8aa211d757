/*
 * Holds a brand's id and name for content listings.
 */
using DALDARA.Data.Entities.Catalog;


namespace DALDARA.Data.Entities.ContentCatalog
{
	public class BrandContent
	{
		public int Id { get; set; }

		public string Name { get; set; }
	}
}
