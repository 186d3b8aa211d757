/*
 * Carries a bare id and name pair, which StatOrder uses for its content list.
 */
namespace DALDARA.Data.Entities.Common
{
	public class NamedEntity
	{
		public int Id { get; set; }

		public string Name { get; set; }
	}
}
