namespace DALDARA.Data.Entities.Catalog
{
	public class Pcm
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public Brand Brand { get; set; }
	}
}
