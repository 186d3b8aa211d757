using System.Collections.Generic;

namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public class RemovingConnector
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public IEnumerable<DisabledSystem> DisabledSystems { get; set; }
	}
}
