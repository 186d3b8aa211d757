namespace DALDARA.Data.Entities.Certificates
{
	public class Certificate
	{
		public string Brand { get; set; }
		public string Model { get; set; }
		public string EngineVolume { get; set; }
		public string Year { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Patronymic { get; set; }
		public string ContactPhone { get; set; }
		public LicenseProAddress LicenseProAddress { get; set; }
		public string Comment { get; set; }
	}
}
