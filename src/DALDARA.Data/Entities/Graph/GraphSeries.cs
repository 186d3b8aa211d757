/*
 * Holds one series of an editor graph, with its type, active flag and points.
 */
using System.Collections.Generic;
using System.Drawing;


namespace DALDARA.Data.Entities.Graph
{
	public class GraphSeries
	{
		public int Id { get; set; }

		public SeriesTypes Type { get; set; }

		/// <summary>
		/// The points are System.Drawing.PointF, so coordinates are floats, unlike GraphPoint's
		/// doubles.
		/// </summary>
		public IEnumerable<PointF> Points { get; set; }

		public bool IsActive { get; set; }
	}
}
