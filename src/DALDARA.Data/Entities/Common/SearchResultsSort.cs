/*
 * Pairs a sort parameter with a boolean order flag.
 */
namespace DALDARA.Data.Entities.Common
{
	public class SearchResultsSort
	{
		public SearchResultsSortParameter Parameter { get; set; }

		public bool Order { get; set; }

		/// <summary>
		/// The empty constructor lets the object be created before its properties are assigned, as
		/// serializers do.
		/// </summary>
		public SearchResultsSort()
		{
		}

		public SearchResultsSort(SearchResultsSortParameter parameter, bool order)
		{
			this.Parameter = parameter;
			this.Order = order;
		}
	}
}
