/*
 * Holds strings named Iv and SecretKey, a program directory and its size, a custom admin password,
 * and a list of function names.
 */
using System.Collections.Generic;

namespace DALDARA.Data.Entities.Users
{
	public class SecretInfo
	{
		public string Iv { get; set; }

		public string SecretKey { get; set; }

		public int ProgramDirSize { get; set; }

		public string ProgramDir { get; set; }

		public string CustomAdminPassword { get; set; }

		public IEnumerable<string> Functions { get; set; }
	}
}
