namespace DALDARA.Data.Entities.Catalog
{
	public class Version
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public Model Model { get; set; }
		public bool ShouldBeEncrypted { get; set; }
		public Logo Logo { get; set; }
	}
}
