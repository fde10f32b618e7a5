/*
 * Copies a list of flag caches into an XSharp array, keeping the order of the list.
 */
using System.Collections.Generic;
using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;

namespace Classes_XSharp
{
    public static class Functions
    {
        public static __Array FromFlagsToArray(IList<FlagCache> oFlags)
        {
            // A null list gives null, not an empty array, while an empty list gives a new empty
            // array.
            if (oFlags == null)
            {
                return null;
            }
            if (oFlags.Count == 0)
            {
                return new __Array(new __Usual[0]);
            }
            __Array aRet;
            aRet = new __Array(new __Usual[0]);
            foreach (var oFlag in oFlags)
            {
                AAdd(aRet, oFlag);
            }
            return aRet;
        }
    }
}
