/*
 * Root node of the purchase tree, labelled with the project name. It offers one context-menu entry
 * for creating a tender group, and its Load and Save do no database work.
 */
#pragma warning disable 1591

using System;
using Languages;
using XSharp;

namespace Torvoza.Galtenix.Classes 
{
	public class PurchaseItem : LevelItem
	{
		/// <summary>A node of the purchase tree.</summary>
		public PurchaseItem(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
			: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
		{
		}


		private bool lPreventCreatingNewTenderGroups;

		public override __Array ContextMenuAIDs 
		{ 
			get 
			{ 
				// While lPreventCreatingNewTenderGroups is set, the context menu is empty.
				if (lPreventCreatingNewTenderGroups)
				{
					return new __Array();
				}

				// The single entry holds an action ID, a label built from two localized strings
				// with the second lowercased, and true.
				return new __Array(new __Usual[] { new __Array(new __Usual[] { 1141, Language.GetLang("LANG_NEW") + " " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_TENDER_GROUP")) + "", true }) });

			}
		}
		public override LevelItemFactory Factory 
		{ 
			get 
			{ 
				return new PurchaseItemFactory();
			}
		}
		public override string Label 
		{ 
			get 
			{ 
				return oProject.Name;
			}
		}
		public override string StrId 
		{ 
			get 
			{ 
				return "PurchaseItem";
			}
		}
		public override Int32 TreeImageIndex 
		{ 
			get 
			{ 
				return 1;
			}
		}
		public override string TypeText 
		{ 
			get 
			{ 
				return Language.GetLang("LANG_PURCHASE");
			}
		}

		public override bool Load(SQLQuery oQuery)
		{
			return true;
		}

		public override bool Save()
		{
			// Save always returns false and writes nothing.
			return false;
		}
	}
}
