#pragma warning disable 1591

using System.Runtime.CompilerServices;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Login;
using Infrastructure;
using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

/// <summary>
/// Level item with Load and Save both turned off so it cannot be read from or written to the
/// database.
/// </summary>
public class SearchLevelItem : LevelItem
{
   public override bool Load(SQLQuery oQuery)
   {
       return false;
   }

    public override bool Save()
    {
        return false;
    }
}
