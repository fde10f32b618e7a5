/*
 * Holds a registry value name with its value converted to a string.
 */
using Infrastructure.Syntax;
using static Infrastructure.Syntax.Result;

namespace Desktop.Common.Registry
{
	public class RegistryEntry
	{
		public string ValueName { get; private set; }
		public string Value { get; private set; }

		private RegistryEntry() { }

		/// <summary>
		/// Calls ToString on regValue, so a null value throws.
		/// </summary>
		public static RegistryEntry Create(string regValueName, object regValue) =>
			new RegistryEntry { ValueName = regValueName, Value = regValue.ToString() };
	}
}
