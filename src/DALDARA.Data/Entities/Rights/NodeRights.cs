/*
 * Adds an optional end date to the base access flag, for catalog nodes.
 */
using System;

namespace DALDARA.Data.Entities.Rights
{
	public class NodeRights : Rights
	{
		public DateTime? Until { get; set; }
	}
}
