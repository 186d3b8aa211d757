namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public class RemovingConnectorInfo
	{
		public RemovingConnector RemovingConnector { get; set; }
		public ConnectorsRemovingOptions RemovingOption { get; set; }
	}
}
