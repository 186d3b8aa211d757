/*
 * Measurement graph built in the editor from placeholders and point series.
 */
using System.Collections.Generic;


namespace DALDARA.Data.Entities.Graph
{
	public class EditorMeasurementGraph : MeasurementGraph
	{
		public IEnumerable<GraphPlaceholder> Placeholders { get; set; }

		public IEnumerable<GraphSeries> Series { get; set; }

		public EditorMeasurementGraph()
		{
			// Fixes the form to Editor, which the base Type property then reports.
			GraphForm = GraphForms.Editor;
		}
	}
}
