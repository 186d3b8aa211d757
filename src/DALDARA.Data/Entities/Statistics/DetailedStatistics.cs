/*
 * Pairs one page of order rows with the total match count.
 */
using System.Collections.Generic;
using DALDARA.Data.Entities.Payments;

namespace DALDARA.Data.Entities.Statistics
{
	public class DetailedStatistics
	{
		public IEnumerable<StatOrder> Results { get; set; }

		public int TotalCount { get; set; }
	}
}
