namespace DALDARA.Data.Entities.KeyRequests
{
	public enum RequestStatus
	{
		New,
		Completed,
		Rejected
	}
}
