using System;
using System.Collections.Generic;
using System.Linq;
using DALDARA.API;
using DALDARA.Data;
using DALDARA.Data.Entities.Software;

namespace DALDARA.ApiExample
{
	/// <summary>
	/// Signs in through the local service and calls a few DaldaraWebApi methods against apiBaseUri (the back-end
	/// stand-in in a try), printing what came back.
	/// </summary>
	public static class Program
	{
		public static int Main()
		{
			var api = new DaldaraWebApi(new SecurityProvider());

			var signIn = api.Authenticate().Result;
			Console.WriteLine(signIn.Result ? "Signed in" : $"Sign-in failed (is the service running with a DALDARA key?): {signIn.Exception?.Message}");

			var user = api.GetCurrentUser().Result;
			if (user.HasError)
			{
				Console.WriteLine($"Back end not reachable: {user.Exception.GetBaseException().Message}");
				return 1;
			}
			Console.WriteLine($"Current user: {user.Result.Login} ({user.Result.DisplayName}), pro: {api.IsPro(user.Result.Id).Result.Result}");

			foreach (var brand in api.GetBrandsWithRights().Result.Result)
			{
				var pcms = api.GetPcmsWithRights(brand.Brand.Id).Result.Result;
				Console.WriteLine($"Brand {brand.Brand.Name}: {string.Join(", ", pcms.Select(p => p.Pcm.Name))}");
			}

			var elements = new List<ElementTypes> { ElementTypes.Model, ElementTypes.Firmware };
			foreach (var group in api.GetFirstSearchResults(elements, "Lada", null, null, null).Result.Result)
			{
				Console.WriteLine($"Search 'Lada', {group.ElementType}: {group.ResultsCount} found");
				foreach (var found in group.SearchResults)
					Console.WriteLine(group.ElementType == ElementTypes.Firmware ? $"  {found.Id}: {found.Name}, {found.Price} RUB, bought: {found.Bought}" : $"  {found.Id}: {found.Name}");
			}

			var identified = api.SearchByIdentificators(new[] { "21129-1411020-32" }).Result.Result;
			Console.WriteLine($"Identified by 21129-1411020-32: {string.Join("; ", identified.Results.Select(r => r.Name))}");

			var software = api.GetCurrentSoftwareInfo(SoftwareTypes.ChipTools).Result.Result;
			Console.WriteLine($"Current ChipTools: {software.Number}, 0.9 up to date: {api.CheckSoftwareIsUpToDate("0.9", SoftwareTypes.ChipTools).Result.Result}");
			return 0;
		}
	}
}
