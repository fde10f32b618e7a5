using System;
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    /**
     * LevelItem containing a DB Object
     */
    public abstract partial class LevelItemDBItemWrapper : LevelItem
    {
        /// <summary>A tree node that stands for a DB item.</summary>
        public LevelItemDBItemWrapper(int nId, string cName, Project oProject) : base(nId, cName, oProject)
        {
        }

        /// <summary>
        /// The wrapped database object, typed as object so any kind of row object fits.
        /// </summary>
        public abstract object DBItem { get; }
    }
}
