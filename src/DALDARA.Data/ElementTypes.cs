namespace DALDARA.Data
{
	public enum ElementTypes
	{
		Brand,
		Pcm,
		Model,
		Version,
		Firmware
	}
}
