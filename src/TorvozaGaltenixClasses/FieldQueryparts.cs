/*
 * Collects the query pieces that several field caches contribute. Each AddQueryPart call adds the
 * cache and its alias to two arrays and appends its select and join text to two running strings.
 * The two arrays stay index-aligned, so the nth alias in SelectAs belongs to the nth entry in
 * FieldCaches. Callers read the finished text through the Select and Join properties.
 */
using Domain.DynGui;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class FieldQueryParts
    {
        private __Array aFieldCaches=null; //array[0]
        private string cSelect=""; //string = ""
        private __Array aSelectAs=null; //array[0]
        private string cJoin = ""; //string = ""
        private __Array aJoinParams = null; //array[0]

        public virtual __Array FieldCaches
        {
            get
            {
                return aFieldCaches;
            }
        }

        // Properties
        public virtual string Join
        {
            get
            {
                return cJoin;
            }
        }

        public virtual __Array JoinParams
        {
            get
            {
                return aJoinParams;
            }
        }

        public virtual string Select
        {
            get
            {
                return cSelect;
            }
        }

        public virtual __Array SelectAs
        {
            get
            {
                return aSelectAs;
            }
        }

        // Methods
        public  FieldQueryParts(params __Usual[] a)
        {
            // Every member starts as an empty array or empty string rather than null. Readers of a
            // fresh instance therefore get empty values, and the params argument is not used.
            this.aFieldCaches = new __Array(new __Usual[0]);
            this.cSelect = "";
            this.aSelectAs = new __Array(new __Usual[0]);
            this.cJoin = "";
            this.aJoinParams = new __Array(new __Usual[0]);
        }

        public virtual void AddQueryPart(FieldCache oFieldCache, string cSelect, string cSelectAs, string cJoin)
        {
            global::XSharp.RT.Functions.AAdd(this.aFieldCaches, oFieldCache);
            global::XSharp.RT.Functions.AAdd(this.aSelectAs, cSelectAs);
            // Fragments are joined with no separator between them, so each cSelect and cJoin
            // passed in must carry its own leading comma or space.
            this.cSelect = this.cSelect + cSelect;
            this.cJoin = this.cJoin + cJoin;
        }
    }
}
