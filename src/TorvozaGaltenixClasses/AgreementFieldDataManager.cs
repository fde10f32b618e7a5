/*
 * Supplies dynamic field data for an agreement. Create builds a DynamicAgreementFieldData bound to
 * the manager's project and current item, and passes it through _Append. Get reads stored values
 * from agreement_data joined with purchase_field, keyed by the agreement's tender and ID. Element
 * marking is switched off.
 */
#pragma warning disable 9025

using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = XSharp.__Usual;

	/// <summary>
	///     The AgreementFieldDataManager class.
	/// </summary>
    public class AgreementFieldDataManager : FieldDataManager
    {
        public AgreementFieldDataManager(Project oProject) : base(oProject)
        {
        }


        #region Create
        /// <inheritdoc />
		public override DynamicFieldData Create(global::SQLQuery oQuery)
        {
            // The new object is handed to _Append, and whatever _Append returns is the result.
            return _Append(new DynamicAgreementFieldData(oQuery, this.oProject, this.oItem));
        }

        /// <inheritdoc />
		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
        {
            return _Append(new DynamicAgreementFieldData(oFieldCache, this.oProject, this.oItem));
        }
        #endregion


        #region Get
        /// <inheritdoc />
		public override XSharp.__Array Get(string cFlagNo)
        {
            Classes.Agreement oAgreement;

            // The cast assumes oItem is an Agreement, and any other item type throws
            // InvalidCastException here.
            oAgreement = (Classes.Agreement) this.oItem;
            // The two placeholders bind TenderId, then ID, in that order. Rows come back sorted by
            // flag, group, element and field number.
            return _Get(cFlagNo, "SELECT d.*, f.type FROM agreement_data d NATURAL JOIN purchase_field f WHERE tender_id=? AND agreement_id=? ORDER BY flag_no, group_no, group_element_no, field_no", new XSharp.__Array(new __Usual[]{(__Usual)oAgreement.TenderId, (__Usual)oAgreement.ID}));
        }
        #endregion


        #region Property Overrides
        /// <inheritdoc />
		public override bool MarkElements
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}

#pragma warning restore 1591
