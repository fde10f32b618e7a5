using System.Collections.Generic;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A map from numeric keys (ids, symbols) to any value; Get gives NIL for a key it does not hold.
	/// </summary>
	public class HashMap
	{
		private readonly Dictionary<uint, __Usual> oMap;

		public HashMap() : this(0)
		{
		}

		public HashMap(uint nCapacity)
		{
			oMap = new Dictionary<uint, __Usual>((int)nCapacity);
		}

		public HashMap(int nCapacity) : this((uint)System.Math.Max(nCapacity, 0))
		{
		}

		public virtual void Put(uint nKey, __Usual uValue) => oMap[nKey] = uValue;

		public virtual __Usual Get(uint nKey) => oMap.TryGetValue(nKey, out var uValue) ? uValue : __Usual._NIL;

		public virtual bool ContainsKey(uint nKey) => oMap.ContainsKey(nKey);

		// Ids read as int are keys as well (X# converts them to DWORD).
		public virtual void Put(int nKey, __Usual uValue) => Put(unchecked((uint)nKey), uValue);

		public virtual __Usual Get(int nKey) => Get(unchecked((uint)nKey));

		public virtual bool ContainsKey(int nKey) => ContainsKey(unchecked((uint)nKey));

		public virtual bool Remove(uint nKey) => oMap.Remove(nKey);

		public virtual void Clear() => oMap.Clear();
	}
}
