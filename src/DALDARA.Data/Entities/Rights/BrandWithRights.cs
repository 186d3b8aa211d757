/*
 * Pairs a brand with the user's access right and its optional end date.
 */
using DALDARA.Data.Entities.Catalog;


namespace DALDARA.Data.Entities.Rights
{
	public class BrandWithRights : NodeRights
	{
		public Brand Brand { get; set; }
	}
}
