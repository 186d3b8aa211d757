/*
 * Holds a flashing outcome, a serial number and an error message.
 */
namespace DALDARA.Data.Entities.Flashing
{
	public class FlashingResult
	{
		public FlashingResults Result { get; set; }

		public string SerialNumber { get; set; }

		/// <summary>
		/// Starts with a fixed Russian message, so ErrorMessage is never null unless a caller sets
		/// it to null.
		/// </summary>
		public string ErrorMessage { get; set; } = "Неизвестная ошибка";
	}
}
