/*
 * A chooser whose search sends the number and name field texts and the editable-only flag to the
 * project's TdbManager.SearchComponents, with empty strings, 0 and false as the remaining
 * arguments.
 */
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;

   public class TdbChooseComponentDialog : TdbAbstractChooseComponentOrSystemDialog
   {
      public TdbChooseComponentDialog(object oOwner, object oProject) : base(oOwner, oProject)
      {
      }

      [ClipperCallingConvention(new string[] { })]
      public override __Array DoSearch(params __Usual[] args)
      {
         return ((TdbManager)oProject.TdbManager).SearchComponents((string)this.oSearchNumberSLE.CurrentText, (string)this.oSearchNameSLE.CurrentText, "", "",
               0, this.lSearchOnlyEditable, false);
      }
   }
