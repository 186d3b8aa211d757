/*
 * Holds a single point on a graph, with X and Y as doubles.
 */
namespace DALDARA.Data.Entities.Graph
{
	public class GraphPoint
	{
		public double X { get; set; }

		public double Y { get; set; }
	}
}
