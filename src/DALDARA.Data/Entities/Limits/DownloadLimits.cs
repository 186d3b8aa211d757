/*
 * Holds download caps per day, week and month, plus a maximum number of days.
 */
namespace DALDARA.Data.Entities.Limits
{
	public class DownloadLimits
	{
		/// <summary>
		/// Each nullable cap has a matching Use flag. Nothing in this type enforces or checks them
		/// together.
		/// </summary>
		public int? MaxDaysOfMaxDownloads { get; set; }

		public int? MaxDownloadsPerDay { get; set; }

		public int? MaxDownloadsPerMonth { get; set; }

		public int? MaxDownloadsPerWeek { get; set; }

		public bool UseDayLimit { get; set; }

		public bool UseMaxDays { get; set; }

		public bool UseMonthLimit { get; set; }

		public bool UseWeekLimit { get; set; }
	}
}
