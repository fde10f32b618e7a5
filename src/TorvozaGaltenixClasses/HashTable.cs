using System.Collections.Generic;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A table from numeric keys (symbols) to numbers; FindValue gives 0 for a key it does not hold.
	/// </summary>
	public class HashTable
	{
		private Dictionary<uint, int> oTable = new Dictionary<uint, int>();

		/// <summary>Empties the table and makes room for nSize keys.</summary>
		public virtual void Setup(uint nSize, int nMode)
		{
			oTable = new Dictionary<uint, int>((int)nSize);
		}

		public virtual void AddKeyValuePair(uint nKey, int nValue) => oTable[nKey] = nValue;

		public virtual int FindValue(uint nKey) => oTable.TryGetValue(nKey, out var nValue) ? nValue : 0;
	}
}
