/*
 * A two-step dialog for adding components to a system. In the type view the user picks one or more
 * component classifications. In the standard view the user picks a single standard component of
 * the classification chosen before. lChooseTypeView decides which search and suggestion helpers
 * DoSearch and DoShowSuggestions use. NextPrev flips between the views, resets the headers and the
 * button caption, reloads the suggestions and then calls Notify to set the button states. Ok turns
 * the selection into new components created by the system's factory and leaves those components in
 * aSelected.
 */
using VO;
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Midafen;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

   public class TdbAddComponentDialog : TdbAbstractChooseTypeAndStandardCompDialog
   {
      /// <summary>
      /// TdbAddComponentDialog(oOwner, oProject, oSystem): the chooser with its next/previous button
      /// beside OK; the list tells the dialog of its selection, and the dialog opens on its type view.
      /// </summary>
      public TdbAddComponentDialog(object oOwner, object oProject, object oSystem) : base(oOwner, oProject, oSystem)
      {
         // Control ID 103 is the next/previous button. The constructor finds the OK button
         // afterwards by scanning the children for control ID 1. If no such child exists,
         // oOkButton stays null.
         oNextPrevPB = new PushButton(this, 103, new Point(310, 8), new Dimension(112, 24), "");
         oNextPrevPB.HyperLabel = new HyperLabel(new __Symbol("NextPrev"), Language.GetLang("LANG_CHOOSE_STANDARD_COMPONENT"));
         foreach (__Usual uControl in this.GetAllChildren())
         {
            if (__Usual.ToObject(uControl) is PushButton oPB && oPB.ControlID == 1)
               oOkButton = oPB;
         }
         ((TdbChooseTypeAndStandardCompListWindow)oListWin).SubscribeToSelectionNotifications(this);
         // lChooseTypeView starts false, so this first call takes the else branch and the dialog
         // opens on the type view.
         NextPrev();
      }
      private static readonly __Symbol symNoItemsSelected = new __Symbol("NO_ITEMS_SELECTED");

      /// <summary>
      /// True while the classification list is shown, false while its standard components are
      /// shown.
      /// </summary>
      protected bool lChooseTypeView = false;

      protected PushButton oNextPrevPB = null;
      protected PushButton oOkButton;

      /// <summary>
      /// Set only when moving to the standard view and cleared on the way back. Ok uses it as the
      /// type for the standard-view component.
      /// </summary>
      protected TdbComponentClassificationRecord oSelectedClassification;


      [ClipperCallingConvention(new string[] { })]
      public override __Array DoSearch(params __Usual[] args)
      {
         if (lChooseTypeView)
            return this._SearchComponentTypes();
         else
            return this._SearchStandardComponents();
      }

      [ClipperCallingConvention(new string[] { })]
      public override __Array DoShowSuggestions(params __Usual[] args)
      {
         if (lChooseTypeView)
            return this._GetSuggestionsFromSystem();
         else
            return this._GetStandardComponentsForComponentType();
      }

      [ClipperCallingConvention(new string[] { })]
      public virtual void NextPrev(params __Usual[] args)
      {
         // Moving from the type view to the standard view requires exactly one selected
         // classification, which becomes cComponentType.
         if (lChooseTypeView)
         {
            //Den aktuelt viste side er ComponentType typevisningen, men der skal scriftes til visning af komponentens3 tilknyttede StandardKomponenter
            lChooseTypeView = false;

            oTopHeader.TextValue = Language.GetLang("LANG_CHOOSE_STANDARD_COMPONENT");
            oSubHeader.TextValue = Language.GetLang("LANG_CHOOSE_STANDARD_COMPONENT_DESC");
            oNextPrevPB.TextValue = Language.GetLang("LANG_PREVIOUS");

            oSelectedClassification = (TdbComponentClassificationRecord)oListWin.GetSelectedDBRecord();

            //no selected, no change
            if (Empty(oSelectedClassification))
            {
               // With lChooseTypeView already set to false, this recursive call takes the else
               // branch. The type view is restored, so an empty selection never leaves the dialog
               // in the standard view.
               NextPrev();
               return;
            }

            cComponentType = oSelectedClassification.Classification;

            // A standard component is applied to a single new component, so the standard view
            // allows only one selection.
            this.UseMultipleSelect = false;
         }
         else
         {
            //Currently view the StandardComponents for the selected ComponentType
            lChooseTypeView = true;

            oTopHeader.TextValue = Language.GetLang("LANG_CHOOSE_COMPONENT_TYPE");
            oSubHeader.TextValue = Language.GetLang("LANG_CHOOSE_TDB_COMPONENT_DESC");
            oNextPrevPB.TextValue = Language.GetLang("LANG_CHOOSE_STANDARD_COMPONENT");

            // Clearing the type makes the type-view suggestions independent of any earlier choice.
            this.cComponentType = "";

            this.UseMultipleSelect = true;
            this.oSelectedClassification = null;
         }
         // Suggestions are reloaded before Notify, so the button states reflect the new list
         // contents.
         ShowSuggestions();
         Notify(symNoItemsSelected, oListWin.SelectedCount);
      }

      [ClipperCallingConvention(new string[] { "sEvent", "xExtra" })]
      public virtual __Usual Notify(params __Usual[] oCE)
      {
         // Missing arguments become NIL, so a call with no extra value compares NIL against 1 and
         // 0.
         int nArgs = oCE != null ? oCE.Length : 0;
         __Usual sEvent = nArgs >= 1 ? oCE[0] : __Usual._NIL;
         __Usual xExtra = nArgs >= 2 ? oCE[1] : __Usual._NIL;

         // Only the selection-count event is handled. Other events are ignored and return NIL.
         if ((__Symbol)sEvent == symNoItemsSelected)
         {
            //only next button
            if (xExtra == 1 || !lChooseTypeView)
               oNextPrevPB.Enable();
            else
               oNextPrevPB.Disable();

            //only ok button
            if (xExtra != 0)
               oOkButton.Enable();
            else
               oOkButton.Disable();
         }

         return __Usual._NIL;
      }

      [ClipperCallingConvention(new string[] { })]
      public override void Ok(params __Usual[] args)
      {
         // lOkSuccess is read after base.Ok. When it is false, aSelected is emptied so the caller
         // receives no items.
         base.Ok();
         //ListBox Selected must be filled!
         if (!this.lOkSuccess)
         {
            aSelected = new __Array();
            return;
         }
         //Trying to add component to empty system? its not a good idea!
         if (Empty(oSystem))
         {
            DebugOutput("ERROR: empty system - not adding component");
            aSelected = new __Array();
            return;
         }

         TdbComponent oComponent;
         TdbSystemLevelItemFactory oSLIFactory = (TdbSystemLevelItemFactory)oSystem.Factory;

         // Components are created only through the system's factory. A missing factory also yields
         // an empty result.
         if (Empty(oSLIFactory))
         {
            DebugOutput("ERROR: Empty factory - unable to add component");
            aSelected = new __Array();
            return;
         }

         //If no standard component selected e.g. if the task is to change type. Create a new component on the basis of type
         uint nTotal = ALen(aSelected);
         __Array aComponents = new __Array();

         //Add components (when standard select this is just one)

         if (this.lChooseTypeView)
         {
            //create more componets
            for (uint i = 1; i <= nTotal; i++)
            {
               TdbComponentClassificationRecord oType =
                     (TdbComponentClassificationRecord)__Usual.ToObject(aSelected[(int)i - 1]);


               oComponent = oSLIFactory.CreateChildComponent(this.oSystem, this.oProject, oType, oType.NameSuggestion);

               if (!Empty(oComponent))
               {
                  this.oSystem.AddComponent(oComponent);
                  AAdd(aComponents, oComponent);
               }
            }

         }
         else
         {
            //ONLY ONE ELEMENT
            //Create an empty component without standard - always needs SOME type (els die 01).
            TdbComponentClassificationRecord oType = this.oSelectedClassification;

            // Standard view: the component's type is the classification remembered by NextPrev.
            // The first selected standard component, if any, is then applied through MakeStandard.
            oComponent = oSLIFactory.CreateChildComponent(this.oSystem, this.oProject, oType, oType.NameSuggestion);

            if (!Empty(oComponent))
            {
               this.oSystem.AddComponent(oComponent);

               if (!Empty(aSelected))
               {
                  TdbStandardComponent oStdComp = (TdbStandardComponent)__Usual.ToObject(aSelected[0]);
                  oComponent.MakeStandard(oStdComp, true);
               }

               AAdd(aComponents, oComponent);
            }
         }

         // From here on, aSelected holds the created components rather than the picked records.
         aSelected = aComponents;
      }

      [ClipperCallingConvention(new string[] { })]
      public override void Search(params __Usual[] args)
      {
         // Next is disabled during the search, and the Notify call after it re-enables it from the
         // new selection count.
         oNextPrevPB.Disable();

         base.Search();
         Notify(symNoItemsSelected, oListWin.ListView.SelectedCount);
      }
   }
