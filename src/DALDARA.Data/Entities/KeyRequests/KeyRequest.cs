/*
 * Holds one key request: the applicant's name parts, phone, address, the expert, creation time and
 * status.
 */
using DALDARA.Data.Entities.Users;
using System;

namespace DALDARA.Data.Entities.KeyRequests
{
	public class KeyRequest
	{
		public int Id { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Patronymic { get; set; }

		public string PhoneNumber { get; set; }

		public string Address { get; set; }

		public Expert Expert { get; set; }

		public DateTime CreatedAt { get; set; }

		public RequestStatus Status { get; set; }

		/// <summary>
		/// Joins the name as last, first, patronymic, then trims the ends. For example, LastName
		/// "L", FirstName "F" and a null Patronymic give "L F " and then "L F". An empty middle
		/// part still leaves a double space inside.
		/// </summary>
		public string FullName => $"{LastName} {FirstName} {Patronymic}".Trim();
	}
}
