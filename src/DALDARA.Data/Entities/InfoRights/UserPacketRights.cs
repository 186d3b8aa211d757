/*
 * Records whether a user bought a packet, and the date it is held until.
 */
using System;


namespace DALDARA.Data.Entities.InfoRights
{
	public class UserPacketRights
	{
		public bool IsBought { get; set; }

		public int PacketId { get; set; }

		public int DaldaraUserId { get; set; }

		public DateTime Until { get; set; }
	}
}
