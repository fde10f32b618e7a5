using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
public class DBRecordListItemDesc : AllListItemDesc
    {
        protected DBRecord oItem;

       public virtual DBRecord Item { get { return oItem; } }

        /// <summary>
        /// Includes any row that wraps a non-empty record, whatever the type.
        /// </summary>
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
