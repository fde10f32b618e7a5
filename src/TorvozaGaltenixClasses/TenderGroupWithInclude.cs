/*
 * A tender group node that adds an include flag to what TenderGroup already holds.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    public partial class TenderGroupWithInclude : TenderGroup
    {
        public TenderGroupWithInclude(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject) : base(nId, cName, oProject)
        {
        }

        protected bool lInclude;

        public virtual bool Include
        {
            get
            {
                return lInclude;
            }
            set
            {
                // Stores the value as it is: no change notification is raised and lHasChanged is
                // not set.
                lInclude = value;
            }
        }
    }
} // Torvoza.Galtenix.Classes
