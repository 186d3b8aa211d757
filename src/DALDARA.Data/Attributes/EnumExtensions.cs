using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace DALDARA.Data.Attributes
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The Name of the value's [Display] attribute, else the value's own name; null gives null.
		/// </summary>
		public static string GetDisplayName(this Enum value)
		{
			if (value == null) return null;
			var member = value.GetType().GetField(value.ToString());
			return member?.GetCustomAttribute<DisplayAttribute>()?.Name ?? value.ToString();
		}
	}
}
