/*
 * Holds a city's id and name, and the region it belongs to.
 */
namespace DALDARA.Data.Entities.Location
{
	public class City
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public Region Region { get; set; }
	}
}
