using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	IfcTextStyleFontModel defines a pre-defined text font by selecting type of font, type of font family,             size of the font, variation of the font variation and weight (heaviness) of the font.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextstylefontmodel.htm
    /// </summary>
     
	public class IfcTextStyleFontModel : IfcPreDefinedTextFont
    {		
		/// <summary>
		/// Holds the aggregate fetched at load time; the getter passes it back to the store on each
		/// read.
		/// </summary>
		private Aggregate<IfcTextFontName>	aggFontFamily;
		
		/// <summary>
		/// 	Type of the text font style.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcFontStyle.
		///</value>
        public IfcFontStyle FontStyle {
			get { 
					return (IfcFontStyle)(string)Attributes["FontStyle"];
			}
			set { 
					this.SetAttribute("FontStyle", (string)value);
			}
		}
		
		/// <summary>
		/// 	Variation of the text font.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcFontVariant.
		///</value>
        public IfcFontVariant FontVariant {
			get { 
					return (IfcFontVariant)(string)Attributes["FontVariant"];
			}
			set { 
					this.SetAttribute("FontVariant", (string)value);
			}
		}
		
		/// <summary>
		/// 	Weight (heaviness) of the text font.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcFontWeight.
		///</value>
        public IfcFontWeight FontWeight {
			get { 
					return (IfcFontWeight)(string)Attributes["FontWeight"];
			}
			set { 
					this.SetAttribute("FontWeight", (string)value);
			}
		}
		
		/// <summary>
		/// 	Size of the text font to be used.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcSizeSelect.
		///</value>
        public object FontSize {
			// FontSize is a select, so the raw stored value is returned with no conversion;
			// callers must test its type.
			get { 
					return Attributes["FontSize"];
			}
			set { 
					this.SetAttribute("FontSize", (object)value);
			}
		}
		
		/// <summary>
		/// 	The general font type to be used.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcTextFontName.
		///</value>
        public Aggregate<IfcTextFontName> FontFamily {
			// Returns null, not an empty set, when the row had no FontFamily label.
			get { 
					EnsureLoaded();
					if (this.aggFontFamily == null) return null;
					return ObjectStore.Get<Aggregate<IfcTextFontName>>(aggFontFamily);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcTextFontName>(this, "FontFamily", value);
					this.aggFontFamily = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Base columns load first; a missing FontFamily column leaves the aggregate null.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggFontFamilyLabel = null;

			if (columns.Contains("FontFamily")){
			    aggFontFamilyLabel = row.Field<Nullable<long>>("FontFamily");
			}
            if (aggFontFamilyLabel != null) {
				aggFontFamily = ObjectStore.Get<Aggregate<IfcTextFontName>>((long) aggFontFamilyLabel);
			}
		}			
    }
}
