/*
 * Pairs one page of key requests with the total match count.
 */
using System.Collections.Generic;

namespace DALDARA.Data.Entities.KeyRequests
{
	public class KeyRequestSearchResult
	{
		public int TotalCount { get; set; }

		public IEnumerable<KeyRequest> Result { get; set; }
	}
}
