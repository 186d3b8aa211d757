namespace DALDARA.Data.Entities.File
{
	public class Image
	{
		public string BodyInBase64 { get; set; }
		public string OriginalName { get; set; }
	}
}
