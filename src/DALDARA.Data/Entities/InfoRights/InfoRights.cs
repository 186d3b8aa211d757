/*
 * Holds an access flag, an optional end date, and what the right is based on.
 */
using System;

namespace DALDARA.Data.Entities.InfoRights
{
	public class InfoRights
	{
		public DateTime? Until { get; set; }

		public virtual bool IsAccessible { get; set; }

		public RightsBasedOn BasedOn { get; set; }
	}
}
