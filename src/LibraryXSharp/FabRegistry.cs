/*
 * Reads and writes named values in a registry key under HKEY_CURRENT_USER, with each optional
 * section mapped to a child key of that root. The constructor fixes the root key once. Every get
 * and write method first resolves its section through _GetTmpKey, which opens the child key
 * writable or creates it, so reading from a missing section also creates that section. An empty
 * section means the root key itself.
 */
using Microsoft.Win32;
using XSharp;
using XSharp.Internal;
using XSharp.RT;

public class FabRegistry
{
    protected RegistryKey oKey;

    /// <summary>
    /// The root is always looked up under HKEY_CURRENT_USER. An empty path keeps CurrentUser
    /// itself; otherwise the subkey is opened writable, and it is created when OpenSubKey returns
    /// null.
    /// </summary>
    public FabRegistry(string sFullPath, __Ptr HKey)
    {
        oKey = Microsoft.Win32.Registry.CurrentUser;

        if (!Functions.Empty(sFullPath))
        {
            oKey = oKey.OpenSubKey(sFullPath, true);
            if (oKey == null)
            {
                oKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sFullPath);
            }
        }
    }

    [ClipperCallingConvention(new string[] { "cSection" })]
    public virtual RegistryKey _GetTmpKey(params __Usual[] args)
    {
        // Under the Clipper calling convention a missing first argument becomes NIL, which Empty
        // treats as no section, so the root key is returned.
        var cSection = (args == null || args.Length < 1) ? __Usual._NIL : args[0];

        if (!Functions.Empty(cSection))
        {
            var oTmp = oKey.OpenSubKey((string)cSection, true);

            if (oTmp == null)
            {
                oTmp = oKey.CreateSubKey((string)cSection);
            }
            return oTmp;
        }
        else
        {
            return oKey;
        }
    }

    public virtual bool DeleteSection(string cSection)
    {
        // The probe is opened read-only and disposed before the delete. A missing section returns
        // true early, because DeleteSubKeyTree throws for a key that does not exist.
        using (RegistryKey oProbe = oKey.OpenSubKey(cSection))
        {
            if (oProbe == null)
            {
                return true;
            }
        }

        oKey.DeleteSubKeyTree(cSection);
        return true;
    }

    public virtual bool EntryExist(string cSection, string cEntry)
    {
        return _GetTmpKey(cSection).GetValue(cEntry, null) != null;
    }

    public virtual int GetInt([DefaultParameterValue("", 0)] string cSection, string cEntry, [DefaultParameterValue(0, 0)] int nDefault)
    {
        return (int)_GetTmpKey(cSection).GetValue(cEntry, nDefault);
    }

    public virtual string GetString([DefaultParameterValue("", 0)] string cSection, string cEntry, [DefaultParameterValue("", 0)] string sDefault)
    {
        return (string)_GetTmpKey(cSection).GetValue(cEntry, sDefault);
    }

    public virtual __Array GetStringArray([DefaultParameterValue("", 0)] string cSection, string cEntry, [DefaultParameterValue(null, 0)] __Array aDefault)
    {
        RegistryKey oTmp = _GetTmpKey(cSection);
        string[] aTmp = Library_XSharp.Functions.VoArray2StringArray(aDefault);
        // The default is passed in already converted, so a missing entry yields the default's
        // strings. An empty result becomes a new empty array instead of being converted.
        var aBuf = (string[])oTmp.GetValue(cEntry, aTmp);
        if (Functions.Empty(aBuf))
        {
            return new __Array();
        }

        return Library_XSharp.Functions.StringArray2VoArray(aBuf);
    }

    public virtual __Array GetSection(string cSection)
    {
        RegistryKey oTmp = _GetTmpKey(cSection);
        __Array aOut = new __Array();
        foreach (string sKey in oTmp.GetValueNames())
        {
            // Each value becomes a three-element row holding its name, its value and its
            // RegistryValueKind.
            Functions.AAdd(aOut, new __Array(new __Usual[] { sKey, new __Usual(oTmp.GetValue(sKey)), new __Usual(oTmp.GetValueKind(sKey)) }));
        }

        return aOut;
    }

    public virtual bool KeyExist(string cSection)
    {
        using (RegistryKey oProbe = oKey.OpenSubKey(cSection))
        {
            return oProbe != null;
        }
    }

    public virtual void WriteInt([DefaultParameterValue("", 0)] string cSection, string cEntry, int nInt)
    {
        try
        {
            // An IOException from the write is swallowed, so the caller gets no signal that the
            // value was not stored. The other write methods handle it the same way.
            _GetTmpKey(cSection).SetValue(cEntry, nInt);
        }
        catch (System.IO.IOException)
        {
        }
    }

    public virtual void WriteString([DefaultParameterValue("", 0)] string cSection, string cEntry, string cString)
    {
        try
        {
            _GetTmpKey(cSection).SetValue(cEntry, cString);
        }
        catch (System.IO.IOException)
        {
        }
    }

    public virtual void WriteStringArray([DefaultParameterValue("", 0)] string cSection, string cEntry, [DefaultParameterValue(null, 0)] __Array aStrings)
    {
        try
        {
            _GetTmpKey(cSection).SetValue(cEntry, Library_XSharp.Functions.VoArray2StringArray(aStrings));
        }
        catch (System.IO.IOException)
        {
        }
    }
}
