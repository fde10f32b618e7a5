/*
 * Asks the user for a number and a name, then builds and saves a tender group as a child in the
 * purchase tree. CreateChild reads its arguments by position, reopens the dialog until a number is
 * given, and returns null on cancel or on a failed save.
 */
#pragma warning disable 1591

using System;
using Languages;
using VO;
using XSharp;
using XSharp.Internal;

namespace Torvoza.Galtenix.Classes 
{
	public class PurchaseItemFactory : LevelItemFactory
	{

		[ClipperCallingConvention(new string[] { "oParent", "oProject", "nType" })]
		public override LevelItem CreateChild(params __Usual[] args)
		{
			// The arguments are parent item, project and group type, in that order; any that are
			// not passed stay NIL.
			int nArgs = args != null ? args.Length : 0;
			__Usual oParent = nArgs >= 1 ? args[0] : __Usual._NIL;
			__Usual oProject = nArgs >= 2 ? args[1] : __Usual._NIL;
			__Usual nType = nArgs >= 3 ? args[2] : __Usual._NIL;

			TenderGroup oGroup = null;
			string cNo = "", cName = "";
			bool lSetData = true;

			// Repeats only when the number was left empty; the dialog reopens with the values
			// already entered.
			while (lSetData)
			{
				Library_XSharp.DialogWindowStarter oDWS;
				oDWS = new Library_XSharp.DialogWindowStarter();
				oDWS.Start(2, Language.GetLang("LANG_ADD_LEVEL"), new __Array(new __Usual[] {Language.GetLang("LANG_NUMBER"), Language.GetLang("LANG_NAME")}),
					new __Array(new __Usual[] {"C", "C"}), new __Array(new __Usual[] {cNo, cName}), false, new __Array(new __Usual[] {50, 120}), new __Array(new __Usual[] {100, 100}));
				// Result 1 means the user confirmed; any other result cancels.
				if (oDWS.DialogWindow.Result == 1)
				{
					__Array aDATA = oDWS.DialogWindow.Values;
					cNo = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(aDATA[0]));
					cName = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(aDATA[1]));
					if (XSharp.RT.Functions.Empty(cNo))
					{
						new ErrorBox(__Usual._NIL, Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER")).Show();
						continue;
					}
					oGroup = new TenderGroup(0, cName, oProject);
					oGroup.Type = (int)nType;
					oGroup.No = cNo;
					oGroup.Parent = (LevelItem)__Usual.ToObject(oParent);
					if (!oGroup.Save())
					{
						// A failed save returns null rather than an unsaved group.
						oGroup = null;
					}
					else
					{
						// A type-2 group created under a type-2 TenderGroup parent makes that
						// parent a main group, and only once the save has succeeded.
						if (nType == 2 && XSharp.RT.Functions.IsInstanceOf(__Usual.ToObject(oParent), "TenderGroup") && XSharp.RT.Functions.IVarGet(__Usual.ToObject(oParent), "Type") == 2)
						{
							XSharp.RT.Functions.Send(oParent, "MakeMainGroup");
						}
					}
				}
				else
				{
					oGroup = null;
				}
				// Reached after a cancel or a save attempt, so the loop ends; the continue above
				// skips this line.
				lSetData = false;
			}

			return oGroup;
		}

	}
}
