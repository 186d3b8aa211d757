/*
 * Holds one order row in detailed statistics: the expert, order type, currency and amount, time,
 * author and named content items.
 */
using System;
using System.Collections.Generic;
using DALDARA.Data.Entities.Common;
using DALDARA.Data.Entities.Payments;

namespace DALDARA.Data.Entities.Statistics
{
	public class StatOrder
	{
		public string ExpertLogin { get; set; }

		public string ExpertDisplayName { get; set; }

		public OrderTypes Type { get; set; }

		public string Currency { get; set; }

		public decimal Amount { get; set; }

		public DateTime CreatedAt { get; set; }

		public string AuthorDisplayName { get; set; }

		/// <summary>
		/// Lists the items in the order as id-name pairs.
		/// </summary>
		public IEnumerable<NamedEntity> Content { get; set; }

		public string Name { get; set; }
	}
}
