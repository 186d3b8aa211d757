/*
 * Pairs a packet with its access right and end date.
 */
using DALDARA.Data.Entities.Catalog;
using System;

namespace DALDARA.Data.Entities.Rights
{
	public class PacketWithRights : NodeRights
	{
		public Packet Packet { get; set; }

		/// <summary>
		/// True when Until is at or after the local current time. A null Until compares as false,
		/// so this never actually returns null.
		/// </summary>
		public bool? LicenseStatus => Until >= DateTime.Now;
	}
}
