/*
 * Holds one author's sales row in the statistics. Each category of order has a count and a money
 * sum: firmwares, versions, packets, packet prolongs, util functions and firmware requests. The
 * license, address, mono-upgrade and balance pairs are nullable, so they can be absent rather than
 * zero. TotalSum is stored as given and is not computed here from the other sums.
 */
namespace DALDARA.Data.Entities.Statistics
{
	public class CommonStatisticsEntry
	{
		public string AuthorFullName { get; set; }

		public int FirmwaresCount { get; set; }

		public decimal FirmwaresSum { get; set; }

		public int VersionsCount { get; set; }

		public decimal VersionsSum { get; set; }

		public int PacketsCount { get; set; }

		public decimal PacketsSum { get; set; }

		public int PacketProlongsCount { get; set; }

		public decimal PacketProlongsSum { get; set; }

		public int UtilFunctionsCount { get; set; }

		public decimal UtilFunctionsSum { get; set; }

		/// <summary>
		/// These nullable pairs may be null in rows where the category does not apply.
		/// </summary>
		public int? LicenseProsCount { get; set; }

		public decimal? LicenseProsSum { get; set; }

		public int? NewAddressesCount { get; set; }

		public decimal? NewAddressesSum { get; set; }

		public int? ProlongAddressesCount { get; set; }

		public decimal? ProlongAddressesSum { get; set; }

		public int? MonoUpgradesCount { get; set; }

		public decimal? MonoUpgradesSum { get; set; }

		public int? BalanceCount { get; set; }

		public decimal? BalanceSum { get; set; }

		public int FirmwareRequestsCount { get; set; }

		public decimal FirmwareRequestsSum { get; set; }

		public decimal TotalSum { get; set; }
	}
}
