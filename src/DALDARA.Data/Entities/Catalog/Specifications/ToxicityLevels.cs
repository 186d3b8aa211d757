using System.ComponentModel.DataAnnotations;

namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public enum ToxicityLevels
	{
		[Display(Name = "Евро 2")]
		Euro2,
		[Display(Name = "Евро 3")]
		Euro3,
		[Display(Name = "Евро 4")]
		Euro4,
		[Display(Name = "Евро 5")]
		Euro5
	}
}
