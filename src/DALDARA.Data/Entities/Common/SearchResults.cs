/*
 * Holds one element type with its list of hits. Unlike FirstSearchResults, it has no separate
 * count.
 */
using System.Collections.Generic;


namespace DALDARA.Data.Entities.Common
{
	public class SearchResults
	{
		public ElementTypes ElementType { get; set; }

		public List<SearchResult> Results { get; set; }

		public SearchResults(ElementTypes elementType, List<SearchResult> results)
		{
			this.ElementType = elementType;
			this.Results = results;
		}
	}
}
