using System.Collections.Generic;

namespace DALDARA.Data.Attributes
{
	/// <summary>
	/// Texts shown for yes/no specification values, by the kind of value.
	/// </summary>
	public static class BoolNamedTypes
	{
		private static readonly Dictionary<string, string[]> Names = new Dictionary<string, string[]>
		{
			{ "checksum", new[] { "Не пересчитана", "Пересчитана" } },
			{ "calibration", new[] { "Не требуется", "Требуется" } },
			{ "gbo", new[] { "Не совместима", "Совместима" } },
		};

		public static string GetDisplayName(bool? value, string key)
		{
			if (!value.HasValue || !Names.TryGetValue(key, out var names)) return null;
			return names[value.Value ? 1 : 0];
		}
	}
}
