namespace DALDARA.Data.Entities.File
{
	public class File
	{
		public int Id { get; set; }
		public long Size { get; set; }
		public string OriginalName { get; set; }
	}
}
