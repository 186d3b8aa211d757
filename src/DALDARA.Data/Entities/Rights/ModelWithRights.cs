/*
 * Pairs a model with the user's access right and its optional end date.
 */
using DALDARA.Data.Entities.Catalog;


namespace DALDARA.Data.Entities.Rights
{
	public class ModelWithRights : NodeRights
	{
		public Model Model { get; set; }
	}
}
