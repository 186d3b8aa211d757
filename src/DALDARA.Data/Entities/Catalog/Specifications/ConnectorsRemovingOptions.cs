namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public enum ConnectorsRemovingOptions
	{
		Required,
		Optional,
		Forbidden
	}
}
