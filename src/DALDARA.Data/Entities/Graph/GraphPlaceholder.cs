/*
 * Holds a text placeholder on an editor graph, with its id and type.
 */
namespace DALDARA.Data.Entities.Graph
{
	public class GraphPlaceholder
	{
		public int Id { get; set; }

		public string Text { get; set; }

		public PlaceholderTypes Type { get; set; }
	}
}
