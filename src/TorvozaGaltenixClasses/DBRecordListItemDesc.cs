/*
 * Wraps one DBRecord as a named list row. The base filter keeps the row for any filter type as
 * long as a record is present, and subclasses override IncludeItem to narrow that.
 */
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
public class DBRecordListItemDesc : AllListItemDesc
    {
        protected DBRecord oItem;

       public virtual DBRecord Item { get { return oItem; } }

        public DBRecordListItemDesc()
        {
        }

        /// <summary>A list row named cName that wraps the record oItem.</summary>
        public DBRecordListItemDesc(__Usual cName, __Usual oItem) : base(cName)
        {
            // The usual is unwrapped and cast, so it must hold a DBRecord.
            this.oItem = (DBRecord)__Usual.ToObject(oItem);
        }

        public override bool IncludeItem(int nType)
        {
            if (Functions.Empty(oItem))
            {
                return false;
            }
            return true;
        }
    }
}
