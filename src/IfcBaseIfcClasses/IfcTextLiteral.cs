using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	A IfcTextLiteral is geometric representation item that defines textual characters.          NOTE&amp;#160;&amp;#160;IfcTextLiteral used to be subtyped into further sub-entities in previous schema versions. In the current schema, the sub-entities have been removed, the rendering and styling is now handled through IfcPresentationStyleAssignment&amp;#160;(for colour and rendering)&amp;#160;and IfcTextStyle&amp;#160;(for text formatting). Please refer to the IFC3 data set .      For more details on Standard Annotations see the User Guide entry at&amp;#160;Standard Annotations.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextliteral.htm
    /// </summary>
     
	public class IfcTextLiteral : IfcGeometricRepresentationItem
    {		
		/// <summary>
		/// Holds only the row label of the placement until the getter resolves it through the
		/// object store, so a placement select is not loaded with the text.
		/// </summary>
		private IInstance refPlacement;
		
		/// <summary>
		/// 	The textual literal.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcPresentableText.
		///</value>
        public IfcPresentableText Literal {
			get { 
					return (IfcPresentableText)(string)Attributes["Literal"];
			}
			set { 
					this.SetAttribute("Literal", (string)value);
			}
		}
		
		/// <summary>
		/// 	The writing direction for the              text. The placement giving the Axis2Placement2D to locate the text string          and defines the local (text line) coordinate system. The local X axis indicates          the horizontal direction (grounding) of the text, the Y axis has a 90&amp;#186;          counter-clockwise inclination towards the X axis. The local Z axis is equivalent          to the (view) normal axis.      The IfcTextPath gives the flow direction.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextPath.
		///</value>
        public IfcTextPath Path {
			// Stored text is parsed when it names a defined IfcTextPath member; a stored enum
			// value is passed through; anything else, including null or empty, reads as DOWN, so
			// an unset path cannot be told apart from DOWN.
			get { 
					object value = Attributes["Path"];
					if (value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcTextPath), value))
						return (IfcTextPath) Enum.Parse(typeof(IfcTextPath), (string)value);
					else if ( value is IfcTextPath)
						return (IfcTextPath) value;
					else 
						return (IfcTextPath)IfcTextPath.DOWN;
			}
			set { 
					this.SetAttribute("Path", value);
			}
		}
		
		/// <summary>
		/// 	The placement of the text literal.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcAxis2Placement.
		///</value>
        public IfcAxis2Placement Placement {
			// EnsureLoaded must run before the null test, because refPlacement is only filled by
			// LoadValues.
			get { 
					EnsureLoaded();
					if (this.refPlacement == null) return null;
					return (IfcAxis2Placement) ObjectStore.Get(refPlacement);
			}

			// The store is updated before the field, so the field only changes once
			// SetInstanceAttribute has returned.
			set {
					ObjectStore.SetInstanceAttribute(this, "Placement", (Instance)value);
					this.refPlacement = value;
			}
		}
		

		
		
		
		/// <summary>
		/// The base class loads its own columns first; a missing or null Placement column leaves
		/// refPlacement as it was.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> refPlacementLabel = null;

			if (columns.Contains("Placement")){
			    refPlacementLabel = row.Field<Nullable<long>>("Placement");
			}
            if (refPlacementLabel != null) {
				refPlacement = new Unknown((long) refPlacementLabel);
			}
		}			
    }
}
