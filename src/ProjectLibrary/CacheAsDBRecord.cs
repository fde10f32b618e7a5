/*
 * Wraps a DynDataCache so it can be used where a DBRecord is expected, passing Name and dynamic
 * member reads and writes straight to the cache. Load and Save do nothing and report success. For
 * a FieldCache, the TYPE member is converted between its database value and the field data type.
 */
using System;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;
using Infrastructure;

public class CacheAsDBRecord : DBRecord
{
    private DynDataCache oCache;

    public virtual DynDataCache Cache
    {
        get
        {
            return oCache;
        }
    }

    public virtual FieldCache FieldCache
    {
        get
        {
            // Throws InvalidCastException when the wrapped cache is not a FieldCache.
            return (FieldCache)oCache;
        }
    }

    public override string Name
    {
        get
        {
            return oCache.Name;
        }

        set
        {
            oCache.Name = value;
        }
    }

    public CacheAsDBRecord(DynDataCache oCache) : base(0, null)
    {
        this.oCache = oCache;
    }

    public override bool Load(SQLQuery oQuery)
    {
        return true;
    }

    public virtual __Usual NoIVarGet(string sSym)
    {
        // This is an exact type match, so subclasses of FieldCache skip the TYPE conversion.
        if (oCache.GetType() == typeof(FieldCache))
        {
            if (sSym == "TYPE")
            {
                return FieldDataTypeHelper.GetFieldDatabaseValue(((FieldCache)oCache).Type);
            }
        }

        return IVarGet(oCache, sSym);
    }

    public virtual __Usual NoIVarPut(string sSym, __Usual uValue)
    {
        if (oCache.GetType() == typeof(FieldCache))
        {
            if (sSym == "TYPE")
            {
                ((FieldCache)oCache).Type = FieldDataTypeHelper.GetFieldDataType(AsString(uValue));
                // The write is not forwarded to the cache, and NIL is returned.
                return __Usual._NIL;
            }
        }

        return IVarPut(oCache, sSym, uValue);
    }

    public override bool Save()
    {
        return true;
    }
}
