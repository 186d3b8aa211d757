/*
 * Pairs a util PCM function with the user's access flag.
 */
using DALDARA.Data.Entities.Utils.UtilPcmFunction;


namespace DALDARA.Data.Entities.Rights
{
	public class UtilPcmFunctionWithRights : Rights
	{
		public UtilPcmFunction UtilPcmFunction { get; set; }
	}
}
