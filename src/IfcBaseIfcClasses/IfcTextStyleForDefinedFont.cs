using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An aggregation of specific characteristics corresponding to the defined individual text font definition from the IfcFontSelect.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextstylefordefinedfont.htm
    /// </summary>
     
	public class IfcTextStyleForDefinedFont : IfcPresentationItem
    {		
		/// <summary>
		/// Both colours are selects, so only their row labels are kept until read.
		/// </summary>
		private IInstance refColour;
		private IInstance refBackgroundColour;
		
		/// <summary>
		/// 	An optional data element to support the definition of the two dimensional appearance of text. This data element specifies the text colour information to be applied to the defined (pre-defined or external) text font before activating the use of the text to the diagram.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcColour.
		///</value>
        public IfcColour Colour {
			// The stored item is fetched untyped and cast to IfcColour; a null label gives null
			// rather than a default colour.
			get { 
					EnsureLoaded();
					if (this.refColour == null) return null;
					return (IfcColour) ObjectStore.Get(refColour);
			}

			// The store is written first, then the field, so the field matches what was sent to
			// the store.
			set {
					ObjectStore.SetInstanceAttribute(this, "Colour", (Instance)value);
					this.refColour = value;
			}
		}
		
		/// <summary>
		/// 	An optional data element to support the two dimensional appearance of text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcColour.
		///</value>
        public IfcColour BackgroundColour {
			get { 
					EnsureLoaded();
					if (this.refBackgroundColour == null) return null;
					return (IfcColour) ObjectStore.Get(refBackgroundColour);
			}

			set {
					ObjectStore.SetInstanceAttribute(this, "BackgroundColour", (Instance)value);
					this.refBackgroundColour = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Colour and BackgroundColour are read separately; either can be absent or null without
		/// affecting the other.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> refColourLabel = null;

			if (columns.Contains("Colour")){
			    refColourLabel = row.Field<Nullable<long>>("Colour");
			}
            if (refColourLabel != null) {
				refColour = new Unknown((long) refColourLabel);
			}
			Nullable<long> refBackgroundColourLabel = null;

			if (columns.Contains("BackgroundColour")){
			    refBackgroundColourLabel = row.Field<Nullable<long>>("BackgroundColour");
			}
            if (refBackgroundColourLabel != null) {
				refBackgroundColour = new Unknown((long) refBackgroundColourLabel);
			}
		}			
    }
}
