namespace DALDARA.Data.Entities.Certificates
{
	public class BeginCertificateConfirmationResult
	{
		public string Code { get; set; }
		public int CodeLength { get; set; }
	}
}
