/*
 * Holds one element type together with its list of search hits and a separate result count.
 */
using System.Collections.Generic;


namespace DALDARA.Data.Entities.Common
{
	public class FirstSearchResults
	{
		public ElementTypes ElementType { get; set; }

		public List<SearchResult> SearchResults { get; set; }

		/// <summary>
		/// This count is set by the caller and is not derived from the SearchResults list.
		/// </summary>
		public int ResultsCount { get; set; }

		public FirstSearchResults(ElementTypes elementType, List<SearchResult> searchResults, int resultsCount)
		{
			this.ElementType = elementType;
			this.SearchResults = searchResults;
			this.ResultsCount = resultsCount;
		}
	}
}
