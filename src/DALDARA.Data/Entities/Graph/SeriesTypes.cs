namespace DALDARA.Data.Entities.Graph
{
	public enum SeriesTypes
	{
		Power,
		Torque
	}
}
