/*
 * Base access flag shared by every rights-bearing wrapper.
 */
namespace DALDARA.Data.Entities.Rights
{
	public class Rights
	{
		public bool IsAccessible { get; set; }
	}
}
