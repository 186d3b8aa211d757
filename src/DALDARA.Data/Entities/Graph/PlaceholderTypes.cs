namespace DALDARA.Data.Entities.Graph
{
	public enum PlaceholderTypes
	{
		Text
	}
}
