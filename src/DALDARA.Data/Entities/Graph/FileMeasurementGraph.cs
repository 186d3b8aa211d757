/*
 * Measurement graph backed by a stored image file.
 */
using DALDARA.Data.Entities.File;
using System;


namespace DALDARA.Data.Entities.Graph
{
	public class FileMeasurementGraph : MeasurementGraph
	{
		public byte[] ImageBytes { get; set; }

		/// <summary>
		/// Builds a new Image on every read, with a new random GUID as its name, so two reads
		/// differ. ImageBytes must be set first, since Convert.ToBase64String rejects null.
		/// </summary>
		public Image Image => new Image()
		{
			BodyInBase64 = Convert.ToBase64String(ImageBytes),
			OriginalName = Guid.NewGuid().ToString()
		};

		public FileMeasurementGraph()
		{
			GraphForm = GraphForms.File;
		}
	}
}
