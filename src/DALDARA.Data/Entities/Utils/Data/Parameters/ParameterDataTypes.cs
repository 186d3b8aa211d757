namespace DALDARA.Data.Entities.Utils.Data.Parameters
{
	public enum ParameterDataTypes
	{
		Fixed,
		Float,
		Relative
	}
}
