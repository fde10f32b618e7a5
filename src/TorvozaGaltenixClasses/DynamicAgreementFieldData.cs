/*
 * Field data tied to an agreement. It is built either from a query row, together with the
 * project's tender window cache, or from a field cache. InitializeSettings points it at the
 * agreement_data table, keyed by tender_id and agreement_id.
 */
#pragma warning disable 9025

using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = global::XSharp.__Usual;

	/// <inheritdoc />
    public class DynamicAgreementFieldData : DynamicFieldData
    {

        #region Methods
        public DynamicAgreementFieldData(global::SQLQuery oQuery , Project oProject , DBItem oItem) : base(oQuery , oProject , oItem , oProject.TenderWindowCache)
        {
            return;
        }

        public DynamicAgreementFieldData(Domain.DynGui.FieldCache oFC , Project oProject , DBItem oItem) : base(oFC , oProject , oItem)
        {
            return;
        }

        /// <inheritdoc />
		public override void InitializeSettings(DBItem oItem)
        {
            Classes.Agreement oAgr;

            // An item that fails _CheckItem for h._agreement leaves the settings unchanged.
            if (!this._CheckItem(oItem , h._agreement))
            {
                return;
            }

			oAgr = (Classes.Agreement) oItem;

            // The names and values are parallel arrays: tender_id pairs with TenderId, and
            // agreement_id pairs with ID.
            this.aIdParams = new XSharp.__Array(new __Usual[]{(__Usual) "tender_id" , (__Usual) "agreement_id"});
            this.aIdValues = new XSharp.__Array(new __Usual[]{oAgr.TenderId , oAgr.ID});
            this.cDataTable = "agreement_data";
            return;
        }
        #endregion
    }
}

#pragma warning restore 1591
