/*
 * Describes an uploaded program build: its number, upload time, description, instructions, type
 * and stored file.
 */
using System;


namespace DALDARA.Data.Entities.Software
{
	public class Software
	{
		public int Id { get; set; }

		public string Number { get; set; }

		public DateTime UploadDateTime { get; set; }

		public File.File File { get; set; }

		public string Description { get; set; }

		public string Instructions { get; set; }

		public SoftwareTypes Type { get; set; }

		/// <summary>
		/// Holds the stored file's id alongside the File reference.
		/// </summary>
		public int FileId { get; set; }
	}
}
