using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	A IfcTextLiteralWithExtent is a IfcTextLiteral that is combined        with extents to constrain the writing space for the text.          NOTE&amp;#160;&amp;#160;IfcTextLiteralWithExtent used        to be subtyped into further sub-entities in previous schema versions.        In the current schema, the sub-entities have been removed, the rendering        and styling is now handled through IfcPresentationStyleAssignment&amp;#160;(for colour          and rendering)&amp;#160;and IfcTextStyle&amp;#160;(for text formatting).          Please refer to the IFC3 data set .
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextliteralwithextent.htm
    /// </summary>
     
	public class IfcTextLiteralWithExtent : IfcTextLiteral
    {		
		
		/// <summary>
		/// Held as an Unknown label rather than the extent itself; the getter resolves it on each
		/// read.
		/// </summary>
		private Unknown	refExtent;
		
		/// <summary>
		/// 	Alignment of the box containing and constraining the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcBoxAlignment.
		///</value>
        public IfcBoxAlignment BoxAlignment {
			get { 
					return (IfcBoxAlignment)(string)Attributes["BoxAlignment"];
			}
			set { 
					this.SetAttribute("BoxAlignment", (string)value);
			}
		}
		
		/// <summary>
		/// 	Extent (dimensions) of the zone the text is contained in. The text placement is located in the box front top left corner.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcPlanarExtent.
		///</value>
        public IfcPlanarExtent Extent {
			// Resolves the stored label on every read, so a replaced extent in the store is seen
			// without reloading.
			get { 
					EnsureLoaded();
					if (this.refExtent == null) return null;
					return ObjectStore.Get<IfcPlanarExtent>(refExtent);
			}

			// The id returned by the store is kept rather than the value, so the field always
			// holds the label the store assigned.
			set {
					long newID = ObjectStore.SetInstanceAttribute<IfcPlanarExtent>(this, "Extent", value);
					this.refExtent = new Unknown(newID);
			}
		}
		

		
		
		
		/// <summary>
		/// Runs after the base load; the Extent column is optional, and a null cell leaves no
		/// reference.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> refExtentLabel = null;

			if (columns.Contains("Extent")){
			    refExtentLabel = row.Field<Nullable<long>>("Extent");
			}
            if (refExtentLabel != null) {
				refExtent = new Unknown((long) refExtentLabel);
			}
		}			
    }
}
