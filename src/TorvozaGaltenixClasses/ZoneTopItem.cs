/*
 * Root node of the zone tree. It is never loaded or saved itself. It offers a menu entry for a new
 * zone type and returns a fresh ZoneTopItemFactory to build its children. Zones call
 * UpdateLastChanged on it after writes, and the LastChanged property notifies listeners when the
 * time stamp moves.
 */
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
    public partial class ZoneTopItem : LevelItem
    {
        /// <summary>The top node of the zone tree.</summary>
        public ZoneTopItem(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        #region Fields
        /// <summary>
        /// Time of the last zone write reported by a child. It starts at DateTime's default value.
        /// </summary>
        private DateTime oLastChanged;
        #endregion

        #region Properties
        public override __Array ContextMenuAIDs
        {
            get
            {
                __Array aMenuIDs = new __Array(new __Usual[0]);
                // The single entry holds a menu id, a localized label and true.
                AAdd(aMenuIDs, new __Array(new __Usual[] { 1338, GetLang("LANG_NEW_ZONETYPE"), true }));
                return aMenuIDs;
            }
        }

        public override LevelItemFactory Factory
        {
            get
            {
                // A new factory is built on every read, bound to this node's project.
                return new ZoneTopItemFactory(oProject);
            }
        }

        public override string Label
        {
            get
            {
                return GetLang("LANG_ZONES");
            }
        }

        public virtual DateTime LastChanged
        {
            get
            {
                return oLastChanged;
            }
            set
            {
                // Raises PropertyChanged only when the value really differs, so setting the same
                // time twice notifies once.
                if (oLastChanged != value)
                {
                    oLastChanged = value;
                    OnPropertyChanged("LastChanged");
                }
            }
        }

        public override string StrId
        {
            get
            {
                // A fixed identifier for this node, independent of its label or id.
                return "ZoneRootItem";
            }
        }
        #endregion

        #region Methods
        public override bool Load(SQLQuery oQuery)
        {
            // Load and Save both return false, because the root has no row of its own.
            return false;
        }

        public override bool Save()
        {
            return false;
        }

        public virtual void UpdateLastChanged()
        {
            // Setting the property, not the field, is what fires the LastChanged notification.
            this.LastChanged = DateTime.Now;
        }
        #endregion
    }

} // Torvoza.Galtenix.Classes
