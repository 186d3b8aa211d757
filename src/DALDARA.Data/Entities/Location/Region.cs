namespace DALDARA.Data.Entities.Location
{
	public class Region
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
