/*
 * Pairs one page of results with the total match count used for paging.
 */
using System.Collections.Generic;

namespace DALDARA.Data.Entities.Common
{
	public class SearchResultViewModel<T>
	{
		public IEnumerable<T> Result { get; set; }

		/// <summary>
		/// This is the count across all pages, set by the caller, not the length of Result.
		/// </summary>
		public int TotalCount { get; set; }
	}
}
