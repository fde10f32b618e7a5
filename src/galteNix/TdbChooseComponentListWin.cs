/*
 * A two-column list window (number and name) used inside the component chooser dialogs. When it
 * gains focus, it makes push button 1 of its owner dialog the default. Remove only drops editable
 * records; for any other record it shows an information box and leaves the list as it is.
 */
using VO;
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

   public class TdbChooseComponentListWin : AbstractTdbListWindowWithBoldSystems
   {
      private static readonly __Symbol symRemove = new __Symbol("_REMOVE");

      public TdbChooseComponentListWin(object oOwner, Project oProject) : base(oOwner, oProject)
      {
         this.AddSimpleColumnCON(Language.GetLang("LANG_NO"), new __Symbol("NUMBER"), 12);
         this.AddSimpleColumnCON(Language.GetLang("LANG_NAME"), new __Symbol("NAME"), 30);
         this.BuildListView();
      }

      [ClipperCallingConvention(new string[] { "oFCE" })]
      public override __Usual FocusChange(params __Usual[] oFCE)
      {
         __Usual oFocusChangeEvent = oFCE != null && oFCE.Length >= 1 ? oFCE[0] : __Usual._NIL;
         // Only a gain of focus moves the default button. A loss of focus only passes on to the
         // base handler.
         if ((bool)IVarGet(__Usual.ToObject(oFocusChangeEvent), "GotFocus"))
         {
            //Change default back to the element the user just selected!
            DialogWindow_ChangeDefaultPB((DialogWindow)__Usual.ToObject(this.Owner), 1);
         }

         base.FocusChange(oFocusChangeEvent);

         return __Usual._NIL;
      }

      public override bool Remove(Torvoza.Galtenix.Classes.DBRecord oDBRecord)
      {
         uint nPos = 0;
         if (oDBRecord.Editable)
         {
            // AScan gives a 1-based position, or 0 when the record is not in aItems. Only a found
            // record is removed.
            nPos = AScan(aItems, oDBRecord);

            if (nPos != 0)
            {
               // ADel shifts the later items down and leaves an empty last slot, which ASize
               // trims. With three items, removing the second leaves two items.
               ADel(aItems, nPos);
               ASize(aItems, ALen(aItems) - 1);
               _UpdateItem(oDBRecord, symRemove);
            }
         }
         else
         {
            InformationBox(Language.GetLang("LANG_DELETE"),
                  "Dette komponenete/systemet er tilknyttet via produkttype og kan ikke fjernes", this);
         }

         // Returns false both for a record that is not editable and for one that was not found.
         return nPos != 0;
      }

   }
