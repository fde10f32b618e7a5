/*
 * A base chooser dialog for TDB components and systems. It holds a component list window and a
 * search row along the bottom of the canvas: a number label and field, then a name label and
 * field. The constructor creates the list window first and then lays out the search row from the
 * canvas width. DefaultItems fills the list and, when it gets items, moves focus and the default
 * button to the list. SearchOnlyEditable only stores a flag, which the subclass searches pass on.
 */
using VO;
using XSharp;
using Torvoza.Galtenix.Midafen;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

   /// <summary>
   /// Denne klasse indeholder allt af logikken ifht. søgning af komponenter i TDB (uden produkttype)
   /// samt valg af komponenter eller systemer.
   /// </summary>
   public class TdbAbstractChooseComponentOrSystemDialog : TdbAbstractChooseItemsDialog
   {
      private static readonly __Symbol symSearch = new __Symbol("_SEARCH");

      protected SingleLineEdit oSearchNameSLE;
      protected SingleLineEdit oSearchNumberSLE;
      /// <summary>
      /// Set through SearchOnlyEditable and read by the subclass DoSearch implementations.
      /// </summary>
      protected bool lSearchOnlyEditable = false;

      public TdbAbstractChooseComponentOrSystemDialog()
      {
      }

      /// <summary>
      /// TdbAbstractChooseComponentOrSystemDialog(oOwner, oProject): the chooser's buttons, the list
      /// of components and systems and, under it, the number and name search fields.
      /// </summary>
      public TdbAbstractChooseComponentOrSystemDialog(object oOwner, object oProject)
         : base(oOwner, oProject)
      {
         this.Caption = Language.GetLang("LANG_CHOOSE");
         this.oListWin = new TdbChooseComponentListWin(this, this.oProject);
         // The search row is drawn after oListWin exists and takes the canvas width, so the two
         // fields share whatever width is left beside the labels.
         this._DrawSearchFields((int)IVarGet(__Usual.ToObject(this.CanvasArea), "Width"));
      }

      public virtual __Array DefaultItems
      {
         set
         {
            this.oListWin.Items = value;

            // An empty array only clears the list; focus and the default button stay where they
            // were.
            if (!Empty(value))
            {
               oListWin.SetFocus();
               // Makes push button 1 the default again, so Enter acts on the filled list.
               DialogWindow_ChangeDefaultPB(this, 1);
            }
         }
      }

      public virtual bool SearchOnlyEditable
      {
         set
         {
            this.lSearchOnlyEditable = value;
         }
      }

      public virtual void _DrawSearchFields(int nWidth)
      {
         // The search row sits 25 pixels above the bottom of the canvas, so a canvas height of 400
         // puts it at y 375.
         int nSegValue = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 25);
         int nPos = 5;

         //from number
         FixedText oButton = new FixedText(this, -1, new Point(nPos, nSegValue), new Dimension(40, 20), Language.GetLang("LANG_NO"));
         oButton.Show();

         // The number field starts right after its 40-wide label, so nPos goes from 5 to 45.
         nPos = (int)(nPos + IVarGet(__Usual.ToObject(oButton.Size), "Width"));

         //number
         this.oSearchNumberSLE = new TdbComponentDialogSearch(this, -1, new Point(nPos, nSegValue), new Dimension((nWidth - 90) * 0.4, 20), 65664);
         this.oSearchNumberSLE.Show();

         // The fields get 40% and 60% of (nWidth - 90), with the 90 covering the 5 margin, two
         // 40-wide labels and a 5 gap. For nWidth 500 that is 164 and 246, and the row ends
         // exactly at 500.
         nPos = (int)(nPos + (IVarGet(__Usual.ToObject(this.oSearchNumberSLE.Size), "Width") + 5));

         //from name
         oButton = new FixedText(this, -1, new Point(nPos, nSegValue), new Dimension(40, 20), Language.GetLang("LANG_NAME"));
         oButton.Show();

         nPos = (int)(nPos + IVarGet(__Usual.ToObject(oButton.Size), "Width"));

         //name
         this.oSearchNameSLE = new TdbComponentDialogSearch(this, -1, new Point(nPos, nSegValue), new Dimension((nWidth - 90) * 0.6, 20), 65664, symSearch);
         this.oSearchNameSLE.Show();
         this.oSearchNameSLE.OwnerAlignment = 1152;

         // The number field takes the initial focus, even though it is drawn before the name
         // field.
         this.oSearchNumberSLE.SetFocus();
      }
   }
