namespace DALDARA.Data.Entities.Software
{
	public enum SoftwareTypes
	{
		ChipTools
	}
}
