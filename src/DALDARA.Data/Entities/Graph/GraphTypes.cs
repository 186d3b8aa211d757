namespace DALDARA.Data.Entities.Graph
{
	public enum GraphTypes
	{
		Dynapack,
		STech
	}
}
