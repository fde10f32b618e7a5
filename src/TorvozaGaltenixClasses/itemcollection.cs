/*
 * Applies one attribute value to many DBItem objects at once. AssignValue either queues the value,
 * when the attribute appears in aAssignAttributeMap, or sets it at once on every item. Save first
 * saves each item, then turns the queued values into a single UPDATE on cTableName for all item
 * ids, and also writes those values into the item objects. Assigning Items clears the queue, so
 * Items must be set before values are assigned.
 */
using XSharp;
using Torvoza.Galtenix.Library;

using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class ItemCollection
    {
        protected __Array aItems;

        /// <summary>
        /// Queue of {symbol, value} pairs, at most one per attribute, waiting for Save.
        /// </summary>
        protected __Array aAssignableValues;

        protected Project oProject;

        /// <summary>
        /// Each row holds the attribute symbol, the column name used in the UPDATE and a third
        /// entry that is passed to the query next to the values.
        /// </summary>
        protected __Array aAssignAttributeMap;

        protected string cTableName = "";

        public virtual __Array Items
        {
            set
            {
                this.aItems = value;
                this.aAssignableValues = new __Array(new __Usual[0]);
            }
        }

        public ItemCollection(Project oProject)
        {
            this.oProject = oProject;
        }
        public virtual void AssignValue(__Symbol sName, __Usual uParam, __Usual uValue)
        {
            if (this.AttributeMapIndex(sName) > 0)
            {
                // A value queued again for the same attribute replaces the earlier one, as the
                // UPDATE may set each column only once.
                int n = (int)this.aAssignableValues.AScanExact(x => (__Symbol)x[0] == sName);
                if (n > 0)
                {
                    // AScanExact returns a 1-based position, hence n-1 for the zero-based index.
                    this.aAssignableValues[n-1, 1] = uValue;
                    return;
                }
                AAdd(this.aAssignableValues, (__Usual)(new __Array { sName, uValue } ));
            }
            else
            {
                this.AssignValueByItemBinding(sName, uParam, uValue);
            }

        }

        /// <summary>
        /// Returns the 1-based row of the symbol in the map, or 0 when the attribute is not mapped.
        /// </summary>
        private int AttributeMapIndex(__Symbol sName)
        {
            for (int i = 1, upper = (int)ALen(this.aAssignAttributeMap); (i) <= (upper); ++ i)
            {
                if ((__Symbol)this.aAssignAttributeMap[i-1, 0] == sName)
                {
                    return i;
                }
            }
            return 0;
        }

        void AssignValueByItemBinding(__Symbol sName, __Usual uParam, __Usual uValue)
        {
            for ( int i = 1, upper = (int)ALen(this.aItems);  (i) <= (upper);  ++ i)
            {
                // With a parameter, each item gets a call to the method named "set" plus the
                // attribute name, taking the parameter and the value.
                if (!Empty(uParam))
                {
                    Send(this.aItems[i-1], String2Symbol("set" + AsString(sName)), uParam, uValue);
                }
                else
                {
                    // Without a parameter, the value is written straight into the item's instance
                    // variable of that name.
                    IVarPut(__Usual.ToObject(this.aItems[i-1]), (string)sName, uValue);
                }
            }
        }

        public virtual bool Save()
        {
            var cWhere = " WHERE id IN (";
            var cUpdate = "";
            var aValues = new __Array(new __Usual[0]);
            var aParams = new __Array(new __Usual[0]);
            var Success = true;
            for (int g = 1, upper = (int)ALen(this.aItems);  (g) <= (upper);  ++ g)
            {
                var UseThis = (DBItem) __Usual.ToObject(this.aItems[g-1]);
                // After the first failed save the remaining items are not saved, but their ids
                // still go into the WHERE list.
                if (Success)
                {
                    Success = UseThis.Save();
                }
                else
                {
                    Success = false;
                }

                // For items with ids 3 and 7 this builds " WHERE id IN (3, 7"; the closing
                // parenthesis is added only when values are queued.
                if ((g) == 1) { cWhere += UseThis.ID.ToString(); } else { cWhere += ", " + UseThis.ID.ToString(); }//if
            }
            if (ALen(this.aAssignableValues) > 0)
            {
                cWhere += ")";
                cUpdate = "UPDATE " + this.cTableName + " SET ";
                for (int g = 1, upper = (int)ALen(this.aAssignableValues);  (g) <= (upper);  ++ g)
                {
                    if ((g) > 1)
                    {
                        cUpdate += ", ";
                    }
                    var sSym = (__Symbol) this.aAssignableValues[g-1,0];
                    var nParamPos = this.AttributeMapIndex(sSym);
                    // Queued symbols come only from mapped attributes, so the lookup finds a row
                    // for each of them.
                    if (nParamPos > 0)
                    {
                        // With mapped columns color and size queued, the statement becomes "UPDATE
                        // table SET color=?, size=? WHERE id IN (3, 7)".
                        cUpdate += (string)this.aAssignAttributeMap[nParamPos-1,1] + "=?";
                        AAdd(aValues, this.aAssignableValues[g-1,1]);
                        AAdd(aParams, this.aAssignAttributeMap[nParamPos-1,2]);
                    }
                    // The empty parameter makes this take the direct instance variable path, so
                    // the in-memory items match what the UPDATE wrote.
                    this.AssignValueByItemBinding((__Symbol) this.aAssignableValues[g-1,0], (__Usual) (""), this.aAssignableValues[g-1,1]);
                }
                // The bulk UPDATE runs even after a failed item save, and its result is then
                // ignored.
                var UseThis = new SQLQuery(cUpdate + cWhere, aValues, aParams);
                if (Success)
                {
                    Success = UseThis.Success;
                }
                UseThis.Close();
                // The items are marked unchanged only when every save and the bulk update
                // succeeded, so unsaved values stay flagged. Queued values stay until Items is set
                // again.
                if (Success)
                {
                    for (int g = 1, upper = (int)ALen(this.aItems);  (g) <= (upper);  ++ g)
                    {
                        var SetChanged = (DBItem) __Usual.ToObject(this.aItems[g-1]);
                        SetChanged.HasChanged = false;
                    }
                }
            }
            return Success;
        }
    }
}
