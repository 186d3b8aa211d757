namespace DALDARA.Data.Entities.Common
{
	public enum SearchResultsSortParameter
	{
		None,
		Name,
		Price
	}
}
