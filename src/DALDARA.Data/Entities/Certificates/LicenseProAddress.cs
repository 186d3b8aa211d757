namespace DALDARA.Data.Entities.Certificates
{
	public class LicenseProAddress
	{
		public int Id { get; set; }
		public string Address { get; set; }

		public override string ToString() => Address;
	}
}
