using System.Collections.Generic;
using DALDARA.Data.Entities.Users;

namespace DALDARA.Data.Entities.Catalog
{
	public class Packet
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public decimal Price { get; set; }
		public decimal RenewalPrice { get; set; }
		public Author Author { get; set; }
		public IEnumerable<Brand> Brands { get; set; }
		public IEnumerable<Pcm> Pcms { get; set; }
		public IEnumerable<Model> Models { get; set; }
		public IEnumerable<Version> Versions { get; set; }
		public IEnumerable<Firmware> Firmwares { get; set; }
	}
}
