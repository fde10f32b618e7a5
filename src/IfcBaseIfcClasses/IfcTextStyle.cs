using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	A text style defines the assignment of                          text to to a given presentation layer.          NOTE&amp;#160;&amp;#160;IfcTextStyle replaces IfcTextLiteral&amp;#160;sub-entities of previous releases, it no longer          includes the rendering attributes. Rendering is now handled through          IfcPresentationStyleAssignment.        NOTE&amp;#160;&amp;#160;The boolean attribute ModelOrDraughting          is overridden to      TRUE, as text can only be used in a model space, never in          a layout space.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextstyle.htm
    /// </summary>
     
	public class IfcTextStyle : IfcPresentationStyle
    {		
		/// <summary>
		/// Unlike the Unknown-label references elsewhere, these two hold objects already fetched
		/// from the store in LoadValues.
		/// </summary>
		private IfcTextStyleForDefinedFont refTextCharacterAppearance;
		private IfcTextStyleTextModel refTextStyle;
		private IInstance refTextFontStyle;
		
		/// <summary>
		/// 	Flag determining whether the style is valid for a model space, e.g. 3D modelling (TRUE) or only for the drawing space (FALSE).      Note that IfcTextStyle          is overridden to      TRUE, as text can only         be used in a mode space, never in          a layout space.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcBoolean.
		///</value>
        public IfcBoolean ModelOrDraughting {
			// A null stored value stays null through the Nullable<bool> cast rather than
			// defaulting to false.
			get { 
					return (IfcBoolean)(Nullable<bool>)Attributes["ModelOrDraughting"];
			}
			set { 
					this.SetAttribute("ModelOrDraughting", (Nullable<bool>)value);
			}
		}
		
		/// <summary>
		/// 	An aggregation of specific characteristics corresponding to the defined individual text font definition from the IfcFontSelect.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextStyleForDefinedFont.
		///</value>
        public IfcTextStyleForDefinedFont TextCharacterAppearance {
			// Returns null when the row had no TextCharacterAppearance label, after forcing the
			// row to load.
			get { 
					EnsureLoaded();
					if (this.refTextCharacterAppearance == null) return null;
					return ObjectStore.Get<IfcTextStyleForDefinedFont>(refTextCharacterAppearance);
			}

			// The instance itself is kept as the reference; the getter passes it back to the store
			// to resolve it.
			set {
					ObjectStore.SetInstanceAttribute<IfcTextStyleForDefinedFont>(this, "TextCharacterAppearance", value);
					this.refTextCharacterAppearance = value;
			}
		}
		
		/// <summary>
		/// 	An aggregation of specific characteristics corresponding to the text formatting of a computer text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextStyleTextModel.
		///</value>
        public IfcTextStyleTextModel TextStyle {
			get { 
					EnsureLoaded();
					if (this.refTextStyle == null) return null;
					return ObjectStore.Get<IfcTextStyleTextModel>(refTextStyle);
			}

			set {
					ObjectStore.SetInstanceAttribute<IfcTextStyleTextModel>(this, "TextStyle", value);
					this.refTextStyle = value;
			}
		}
		
		/// <summary>
		///  NOTE&amp;#160;&amp;#160;IfcTextFontStyle is a select between IfcTextStyleFontModel and IfcExternallyDefinedTextFont.             A textual literal can either use a predefined text font, being set up by IfcTextStyleFontModel (defined in      IfcTextStyle with reference to IfcTextStyleFontModel), or a externally defined text font being referenced via the IfcExternalReference subtype IfcExternallyDefinedTextFont (defined in IfcTextStyle with reference to IfcExternallyDefinedTextFont). In case of external reference, the attributes of IfcTextStyleFontModel are not used.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextFontSelect.
		///</value>
        public IfcTextFontSelect TextFontStyle {
			// The font style is a select, so it is fetched untyped and cast; a stored item of
			// another type fails the cast here, not on load.
			get { 
					EnsureLoaded();
					if (this.refTextFontStyle == null) return null;
					return (IfcTextFontSelect) ObjectStore.Get(refTextFontStyle);
			}

			set {
					ObjectStore.SetInstanceAttribute(this, "TextFontStyle", (Instance)value);
					this.refTextFontStyle = value;
			}
		}
		

		
		
		
		/// <summary>
		/// The three columns are read independently; any absent or null column leaves its reference
		/// null.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> refTextCharacterAppearanceLabel = null;

			if (columns.Contains("TextCharacterAppearance")){
			    refTextCharacterAppearanceLabel = row.Field<Nullable<long>>("TextCharacterAppearance");
			}
            if (refTextCharacterAppearanceLabel != null) {
				// Fetched eagerly from the store during load, unlike refTextFontStyle below, which
				// keeps only a label.
				refTextCharacterAppearance = ObjectStore.Get<IfcTextStyleForDefinedFont>((long) refTextCharacterAppearanceLabel);
			}
			Nullable<long> refTextStyleLabel = null;

			if (columns.Contains("TextStyle")){
			    refTextStyleLabel = row.Field<Nullable<long>>("TextStyle");
			}
            if (refTextStyleLabel != null) {
				refTextStyle = ObjectStore.Get<IfcTextStyleTextModel>((long) refTextStyleLabel);
			}
			Nullable<long> refTextFontStyleLabel = null;

			if (columns.Contains("TextFontStyle")){
			    refTextFontStyleLabel = row.Field<Nullable<long>>("TextFontStyle");
			}
            if (refTextFontStyleLabel != null) {
				// The select target's type is not known from the row, so only an Unknown label is
				// stored here.
				refTextFontStyle = new Unknown((long) refTextFontStyleLabel);
			}
		}			
    }
}
