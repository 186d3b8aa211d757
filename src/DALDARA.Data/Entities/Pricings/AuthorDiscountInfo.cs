/*
 * Holds an author's discount tiers and a low-cost-free flag.
 */
using System.Collections.Generic;

namespace DALDARA.Data.Entities.Pricings
{
	public class AuthorDiscountInfo
	{
		public bool IsLowCostFree { get; set; }

		/// <summary>
		/// Starts as an empty list, so it is not null until a caller replaces it.
		/// </summary>
		public List<Discount> Discounts { get; set; } = new List<Discount>();
	}
}
