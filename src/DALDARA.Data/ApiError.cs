namespace DALDARA.Data
{
	public class ApiError
	{
		public string Message { get; set; }
	}
}
