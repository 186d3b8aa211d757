namespace DALDARA.Data.Entities.Location
{
	public class Country
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Code { get; set; }
		public int NumberLength { get; set; }
		public string OrderString { get; set; }

		public override string ToString() => $"{Name} (+{Code})";
	}
}
