/*
 * A level item that is never loaded from or saved to the database: Load and Save both return false
 * without doing anything. The constructors pass straight to LevelItem, and the second unwraps a
 * usual into a Project.
 */
#pragma warning disable 1591

using System.Runtime.CompilerServices;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Login;
using Infrastructure;
using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class SearchLevelItem : LevelItem
{
	public SearchLevelItem(int nId, string cName, Project oProject) : base(nId, cName, oProject)
	{
	}

	public SearchLevelItem(int nId, string cName, __Usual oProject) : base(nId, cName, (Project)__Usual.ToObject(oProject))
	{
	}

   public override bool Load(SQLQuery oQuery)
   {
       return false;
   }

    public override bool Save()
    {
        return false;
    }
}
