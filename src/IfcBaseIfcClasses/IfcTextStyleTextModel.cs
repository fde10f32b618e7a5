using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An aggregation of specific characteristics corresponding to the text formatting          of a computer text.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctextstyletextmodel.htm
    /// </summary>
     
	public class IfcTextStyleTextModel : IfcPresentationItem
    {		
		/// <summary>
		/// 	Optional data element for specifying the indentation (left) of the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcSizeSelect.
		///</value>
        public object TextIndent {
			// IfcSizeSelect has no single C# type, so the raw attribute is returned and written
			// unchanged.
			get { 
					return Attributes["TextIndent"];
			}
			set { 
					this.SetAttribute("TextIndent", (object)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the alignment (horizontal) of the text (within the text box).
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextAlignment.
		///</value>
        public IfcTextAlignment TextAlign {
			// A null attribute passes through the string cast into the IfcTextAlignment
			// conversion.
			get { 
					return (IfcTextAlignment)(string)Attributes["TextAlign"];
			}
			set { 
					this.SetAttribute("TextAlign", (string)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the decoration of the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextDecoration.
		///</value>
        public IfcTextDecoration TextDecoration {
			get { 
					return (IfcTextDecoration)(string)Attributes["TextDecoration"];
			}
			set { 
					this.SetAttribute("TextDecoration", (string)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the letter spacing of the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcSizeSelect.
		///</value>
        public object LetterSpacing {
			// LetterSpacing, WordSpacing and LineHeight share the untyped select handling of
			// TextIndent; callers must check the runtime type.
			get { 
					return Attributes["LetterSpacing"];
			}
			set { 
					this.SetAttribute("LetterSpacing", (object)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the word spacing of the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcSizeSelect.
		///</value>
        public object WordSpacing {
			get { 
					return Attributes["WordSpacing"];
			}
			set { 
					this.SetAttribute("WordSpacing", (object)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the text transformation.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTextTransformation.
		///</value>
        public IfcTextTransformation TextTransform {
			get { 
					return (IfcTextTransformation)(string)Attributes["TextTransform"];
			}
			set { 
					this.SetAttribute("TextTransform", (string)value);
			}
		}
		
		/// <summary>
		/// 	Optional data element for specifying the line height of the text.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcSizeSelect.
		///</value>
        public object LineHeight {
			get { 
					return Attributes["LineHeight"];
			}
			set { 
					this.SetAttribute("LineHeight", (object)value);
			}
		}
		

    }
}
