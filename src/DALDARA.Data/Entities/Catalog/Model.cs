using DALDARA.Data.Entities.Utils.UtilPcm;

namespace DALDARA.Data.Entities.Catalog
{
	public class Model
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public UtilPcm UtilPcm { get; set; }
		public Pcm Pcm { get; set; }
	}
}
