#pragma warning disable 9025

using XSharp;
using XSharp.RT;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
namespace Torvoza.Galtenix.Classes
{
    using @__Usual = global::XSharp.__Usual;

	/// <inheritdoc />
    public class AgreementOccurrenceForPurchase : AgreementOccurrence
    {
        /// <summary>
        /// The occurrence of an accumulated occurrence (oItem) in a room (oOccursIn), from a query row or
        /// new (no query); it has the accumulated occurrence's equipment list type and starts included.
        /// </summary>
        public AgreementOccurrenceForPurchase(__Usual oItem, __Usual oOccursIn, __Usual oProject, __Usual oQuery)
        	: base(oItem, oOccursIn, oProject, oQuery, (__Usual.ToObject(oItem) as Occurrence)?.ListType)
        {
            lInclude = true;
        }


        #region Variables
        /// <summary>Whether the occurrence is included.</summary>
        protected bool lInclude;
        #endregion


        #region Properties
        /// <summary>Whether the occurrence is included; setting it also updates the parent AOA.</summary>
        public virtual bool Include
        {
            get
            {
                return this.lInclude;
            }

            set
            {
                bool l;


                l = value;
                // The parent is told after this flag is set, so its check of remaining included
                // rooms sees the new value.
                this.lInclude = l;
                ((Classes.AgreementOccurrenceAccumulatedToInclude) this.oItem).SetInclude(l , this);
            }
        }
        #endregion


        #region Methods
        /// <inheritdoc cref="Classes.AgreementOccurrenceAccumulatedToInclude.Include" />
        public virtual void SetInclude(bool l)
        {
            // Sets only the flag without calling back into the parent, which avoids a loop when
            // the parent spreads Include.
            this.lInclude = l;
            return;
        }
        #endregion
    }
}

#pragma warning restore 1591
