/*
 * Lists catalog entities per level, from brands down to firmwares, as plain entities with no
 * rights attached.
 */
using DALDARA.Data.Entities.Catalog;
using System.Collections.Generic;


namespace DALDARA.Data.Entities.Ownership
{
	public class RevocationInfo
	{
		public IEnumerable<Brand> Brands { get; set; }

		public IEnumerable<Pcm> Pcms { get; set; }

		public IEnumerable<Model> Models { get; set; }

		public IEnumerable<Version> Versions { get; set; }

		public IEnumerable<Firmware> Firmwares { get; set; }
	}
}
