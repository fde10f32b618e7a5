/*
 * Immutable description of one RFP view type, with a Label that adds localized tags for default
 * and user views.
 */
#pragma warning disable 1591


namespace Torvoza.Galtenix.Classes 
{
	public class RfpViewFilterData 
	{

		private string cName;
		private bool lDefaultValue;
		private bool lUserView;

		public virtual string Name 
		{ 
			get 
			{ 
				return cName;
			}
		}
		public virtual bool DefaultValue 
		{ 
			get 
			{ 
				return lDefaultValue;
			}
		}
		public virtual bool UserView 
		{ 
			get 
			{ 
				return lUserView;
			}
		}
		public virtual string Label 
		{ 
			get 
			{ 
				string cRetLabel = cName;
				// Tags are appended in a fixed order, default first; a type that is both gets two
				// bracketed suffixes, for example name [default text] [user view text].
				if (lDefaultValue)
				{
					cRetLabel = cRetLabel + " [" + Languages.Language.GetLang("LANG_DEFAULT") + "]";
				}
				if (lUserView)
				{
					cRetLabel = cRetLabel + " [" + Languages.Language.GetLang("LANG_USER_VIEW") + "]";
				}
				return cRetLabel;
			}
		}

		public RfpViewFilterData(string cName, bool lDefaultValue, bool lUserView)
		{
			this.cName = cName;
			this.lDefaultValue = lDefaultValue;
			this.lUserView = lUserView;
		}

	}
}
