namespace DALDARA.Data.Entities.Payments
{
	public enum OrderTypes
	{
		Firmware,
		Version,
		Packet,
		PacketProlong,
		UtilFunction
	}
}
