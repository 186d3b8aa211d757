/*
 * Pairs a PCM with the user's access right and its optional end date.
 */
using DALDARA.Data.Entities.Catalog;


namespace DALDARA.Data.Entities.Rights
{
	public class PcmWithRights : NodeRights
	{
		public Pcm Pcm { get; set; }
	}
}
