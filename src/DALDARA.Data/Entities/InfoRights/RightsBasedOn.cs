namespace DALDARA.Data.Entities.InfoRights
{
	public enum RightsBasedOn
	{
		User,
		Packet
	}
}
