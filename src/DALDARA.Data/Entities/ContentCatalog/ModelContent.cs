/*
 * Holds a model's id and name together with its brand.
 */
namespace DALDARA.Data.Entities.ContentCatalog
{
	public class ModelContent
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public BrandContent Brand { get; set; }
	}
}
