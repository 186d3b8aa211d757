/*
 * Pairs a version with its access right, end date and an IsAuthors flag.
 */
using DALDARA.Data.Entities.Catalog;


namespace DALDARA.Data.Entities.Rights
{
	public class VersionWithRights : NodeRights
	{
		public Version Version { get; set; }

		public bool IsAuthors { get; set; }
	}
}
