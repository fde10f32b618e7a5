/*
 * Builds the agreement level of the project tree. Query lists a project's agreements through their
 * tender. Create turns one row into an Agreement with its Supplier attached. CreateChild makes and
 * saves an order or an addition order under a given agreement.
 */
#pragma warning disable 9025

using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = XSharp.__Usual;

	/// <summary>
	///     The AgreementLevelItemFactory class.
	/// </summary>
    public class AgreementLevelItemFactory : LevelItemFactory
    {
        #region Query
        /// <inheritdoc />
		public override string Query
        {
            get
            {
                // The single placeholder binds project_id, and rows are ordered by agreement
                // number, then by name.
                return "SELECT a.agreement_id, a.tender_id, a.supplier_id, a.name, a.no FROM agreement a JOIN tender USING (tender_id) WHERE project_id=? ORDER BY a.no, a.name";
            }
        }
        #endregion


        #region Create
        /// <inheritdoc />
		public override LevelItem Create(global::SQLQuery oQuery, Project oProject)
        {
            // An empty query yields null rather than an Agreement.
            if (Functions.Empty(oQuery))
            {
                return null;
            }
            // The arguments go in as agreement_id, supplier_id and tender_id, then no and name as
            // strings. Surrounding blanks are trimmed from the name only.
            var oAgreement = new Agreement(oQuery.FieldGetByName("agreement_id") , oQuery.FieldGetByName("supplier_id") , oQuery.FieldGetByName("tender_id") , Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no")) , XSharp.Core.Functions.AllTrim(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"))) , oProject);
            // The tree label names the supplier, so the agreement gets it from its supplier_id.
            oAgreement.Supplier = new Supplier(oProject, oQuery.FieldGetByName("supplier_id"));
            return oAgreement;
        }

        /// <inheritdoc />
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oParent", "oProject", "nType" })]
		public override LevelItem CreateChild([CompilerGenerated] params __Usual[] a)
        {
            // Arguments arrive Clipper-style, and any missing trailing argument becomes NIL. A
            // call with only oParent therefore leaves nType NIL.
            int n = a != null ? a.Length : 0;
            var oParent = n >= 1 ? a[0] : __Usual._NIL;
            var oProject = n >= 2 ? a[1] : __Usual._NIL;
            var nType = n >= 3 ? a[2] : __Usual._NIL;

            LevelItem oLevelItem;
			// The comparison is inexact. An nType of 1 gives an AdditionOrder, and any other
			// value, including NIL, gives an Order.
			if (__Usual.__InexactEquals(nType , 1))
			{
			    // Both branches pass ID 0 and an empty string, then the parent's Name and ID and
			    // the ID of the parent's own Parent, all read late-bound.
			    oLevelItem = new AdditionOrder(0 , "" , XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "Name") , XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "ID") , XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "Parent")) , "ID") , oProject);
			}
			else
			{
			    oLevelItem = new Order(0 , "" , XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "Name") , XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "ID") , XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent) , "Parent")) , "ID") , oProject);
			}
            oLevelItem.Parent = (LevelItem) __Usual.ToObject(oParent);
            // A failed Save returns null, so the caller gets either a saved item or nothing.
            if (oLevelItem.Save())
            {
                return oLevelItem;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}

#pragma warning restore 1591
