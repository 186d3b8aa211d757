/*
 * Holds an address id and its location text.
 */
namespace DALDARA.Data.Entities.Location
{
	public class Address
	{
		public int Id { get; set; }

		public string Location { get; set; }
	}
}
