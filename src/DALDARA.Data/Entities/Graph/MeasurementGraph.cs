/*
 * Base type for measurement graphs, with a preview image and the model it belongs to.
 */
using DALDARA.Data.Entities.ContentCatalog;
using System;


namespace DALDARA.Data.Entities.Graph
{
	public class MeasurementGraph
	{
		public int Id { get; set; }

		public GraphForms GraphForm { get; set; }

		public GraphTypes GraphType { get; set; }

		public ModelContent Model { get; set; }

		/// <summary>
		/// Read-only alias that always returns GraphForm.
		/// </summary>
		public GraphForms Type => GraphForm;

		public byte[] PreviewImageBytes { get; set; }

		/// <summary>
		/// Exposes the preview bytes as text through the ToHexString and ToByteArray extension
		/// methods, and returns null when no bytes are set.
		/// </summary>
		public string PreviewImage
		{
			get
			{
				return PreviewImageBytes?.ToHexString();
			}
			set
			{
				PreviewImageBytes = value.ToByteArray();
			}
		}

		/// <summary>
		/// Yields "DynaPack" for the Dynapack graph type and "S-Tech" for every other type.
		/// </summary>
		public string Name => GraphType == GraphTypes.Dynapack ? "DynaPack" : "S-Tech";
	}
}
