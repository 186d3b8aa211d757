using System;
using DALDARA.Data.Entities.Catalog.Specifications;
using DALDARA.Data.Entities.Users;

namespace DALDARA.Data.Entities.Catalog
{
	public class Firmware
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string FullName { get; set; }
		public string Description { get; set; }
		public string Extension { get; set; }
		public decimal Price { get; set; }
		public bool IsStock { get; set; }
		public DateTime? FileUpdatedAt { get; set; }
		public long? Offset { get; set; }
		public Version Version { get; set; }
		public File.File File { get; set; }
		public FirmwareSpecifications FirmwareSpecifications { get; set; }
		public Author Author { get; set; }
	}
}
