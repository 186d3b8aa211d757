namespace DALDARA.Data.Entities.Flashing
{
	public enum FlashingResults
	{
		Success,
		NoSenseLock,
		RootAuthorizationError,
		ProgramDirectoryAuthorizationError,
		Error
	}
}
