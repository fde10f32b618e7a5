/*
 * A base dialog for adding a placement of an offered article to a level item. The constructor lays
 * out a room button, a read-only offered-article field, a New button, quantity fields from the
 * derived class and an owner combo box, then places OK and Cancel below them. Derived classes must
 * override Offer, AddQuantityElements and Ok, whose base versions only show an error. ChooseRoom
 * fills nRoomId, the two article handlers fill oOAContainer.Item, and ValidateData requires both
 * to be set.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
namespace Library
{
	public class NewPurchaseOccurrenceDialog : DialogWindow
	{
        protected Project              oProject;
        /// <summary>
        /// Holds the chosen room's ID and stays 0 until ChooseRoom succeeds; ValidateData treats 0
        /// as no room chosen.
        /// </summary>
        protected int nRoomId;
        
        /// <summary>
        /// The room button's edit control, which shows the chosen room's function number.
        /// </summary>
        protected SingleLineEdit oRoomFuncNoSLE;
        protected LevelItem oItem;

        protected GUIElementDBItemContainer oOAContainer;
        protected GUIElementNumeric oGEQuantity;
        protected GUIElementComboBox oGEOwner;
                
        protected PurchaseOccurrence oNewOccurrence;

        /// <summary>
        /// NewPurchaseOccurrenceDialog(oOwner, oProject, oItem, oOfferedArticle): a new placement in
        /// oItem (the agreement or order) of an offered article of its offer: the room, the offered
        /// article (chosen or new, oOfferedArticle preset), the quantity fields of the derived dialog
        /// and the owner, over OK and Cancel.
        /// </summary>
        public NewPurchaseOccurrenceDialog(__Usual oOwner, __Usual oProject, __Usual oItem, __Usual oOfferedArticle)
            : base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
        {
            // Used both as the drawing origin offset and as the gap below the drawn area.
            const int nMargin = 10;
            this.oProject = (Project)__Usual.ToObject(oProject);
            this.oItem = (LevelItem)__Usual.ToObject(oItem);
            this.Caption = Language.GetLang("LANG_NEW_PLACEMENT");
            oOAContainer = new GUIElementDBItemContainer();
            DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
            GUIElementButton oRoomButton = new GUIElementButton("ChooseRoom", 2);
            oDrawer.Add(Language.GetLang("LANG_ROOM") + ":", new __Usual(oRoomButton));
            oDrawer.Add(Language.GetLang("LANG_OFFERED_ARTICLE") + ":", new __Usual(oOAContainer.bindOnlyRead(new GUIElementButton("ChooseOfferedArticle", 2), new __Symbol("TextValue"), new __Symbol("Name"))));
            oDrawer.Add("", new __Usual(new GUIElementButton("NewOfferedArticle", 3, Language.GetLang("LANG_NEW"), "", new __Usual(new Dimension(80, 20)))));
            // This runs during layout, so the quantity fields land between the article rows and
            // the owner row.
            AddQuantityElements(oDrawer);
            oGEOwner = new GUIElementComboBox(this.oProject.ArticleOwner, 5);
            oDrawer.Add(Language.GetLang("LANG_OWNER") + ":", new __Usual(oGEOwner));
            this.Size = new Dimension(420, 300);
            // Drawing starts one margin in from the left and one margin below the canvas top, and
            // the returned box positions the buttons.
            BoundingBox oBB = oDrawer.Draw(new __Usual(this), new __Usual(new Point(nMargin, this.CanvasArea.Top - nMargin)));
            // The button's control exists only after Draw, so this cast must follow it.
            oRoomFuncNoSLE = (SingleLineEdit)oRoomButton.Control;
            // The preset article is assigned after drawing so that the bound field shows its Name.
            oOAContainer.Item = (OfferedArticle)__Usual.ToObject(oOfferedArticle);
            // Y grows upward here. If oBB.Bottom is 100, the buttons sit at 100 - 30 - 10 = 60.
            int nButtonY = oBB.Bottom - 30 - nMargin;
            // Both buttons are 80 wide, at Width-190 and Width-100, which leaves a 10-pixel gap
            // between them and 20 pixels to the right edge.
            var oOKButton = new PushButton(this, 1, new Point(this.CanvasArea.Width - 190, nButtonY), new Dimension(80, 24), Language.GetLang("LANG_OK"));
            oOKButton.HyperLabel = new HyperLabel(new __Symbol("Ok"), Language.GetLang("LANG_OK"));
            var oCancelButton = new PushButton(this, 2, new Point(this.CanvasArea.Width - 100, nButtonY), new Dimension(80, 24), Language.GetLang("LANG_CANCEL"));
            oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Language.GetLang("LANG_CANCEL"));
        }

        public virtual PurchaseOccurrence Occurrence
        {
            get { return oNewOccurrence; }
        }
        /// <summary>
        /// The base version reports an error and returns null, and that null is then passed on to
        /// the article dialogs.
        /// </summary>
        public virtual Offer Offer
        {
            get
            {
                ErrorMsgBox(Language.GetLang("LANG_ERROR"), "NewPurchaseOccurrenceDialog:Offer must be overwritten", this);
                return null;
            }
        }

        public virtual void AddQuantityElements(DynamicGUIDrawer oDrawer)
        {
            ErrorMsgBox(Language.GetLang("LANG_ERROR"),"NewPurchaseOccurrenceDialog:AddQuantityElements() must be overwritten", this);
        }

        public virtual void Cancel(params __Usual[] a)
        {
            EndDialog(0);
			return;
		}

        public virtual void ChooseOfferedArticle(params __Usual[] a)
        {
            // The chooser is given this.Offer, so it depends on the derived override.
            OfferedArticleChooseDialog oDialog = new OfferedArticleChooseDialog(this, oProject, this.Offer);
            oDialog.Show(3);
            if(oDialog.Result == 1)
            {
                OfferedArticle ChoosenItem = oDialog.ChoosenOfferedArticle;
                // A chosen item is taken only if the dialog returned 1 and the item is not empty;
                // otherwise the previous article stays.
                if(!Empty(ChoosenItem))
                {
                    oOAContainer.Item = ChoosenItem;
                }
                    
            }
            return;
        }
        
		public virtual void ChooseRoom(params __Usual[] a)
		{
            RoomChooseDialog oDialog = new RoomChooseDialog(this, oProject, false);
            // The cursor is normal while the modal room chooser is open and switches to the wait
            // cursor while the result is applied.
            ShowNormalCursor();
            oDialog.Show(3);
            ShowWaitCursor();
            if(oDialog.Result == 1)
            {
                Room ChoosenRoom = (Room)oDialog.ChoosenItem;
                if(!Empty(ChoosenRoom))
                {
                    this.nRoomId = ChoosenRoom.ID;
                    // The ID is kept for validation, while the function number is only for
                    // display.
                    oRoomFuncNoSLE.TextValue = ChoosenRoom.RoomFunctionNumber;
                }
                   
            }
            ShowNormalCursor();
			return;
		}

        public virtual void NewOfferedArticle(params __Usual[] a)
        {
            NewOfferedArticleDialog oDialog;
            // A fresh article with ID 0 under the current offer. It is only bound if
            // NewOfferedArticleDialog returns 1; otherwise it is discarded.
            OfferedArticle oNewOA = new OfferedArticle(0,this.oProject, this.Offer,null
                        );
            
            oDialog = new NewOfferedArticleDialog(this, this.oProject, oNewOA);
            oDialog.Show(3);

            if (oDialog.Result == 1)
            {
                this.oOAContainer.Item = oNewOA;
            }
            return;
        }

        public virtual void Ok(params __Usual[] a)
        {
            ErrorMsgBox(Language.GetLang("LANG_ERROR"), "NewPurchaseOccurrenceDialog:Ok() must be overwritten", this);            
            // It ends with result 0, as Cancel does, so no occurrence is reported.
            EndDialog(0);
            return;
        }
        
		public virtual bool ValidateData(params __Usual[] a)
		{
            
            if(Empty(nRoomId))
            {
                InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_YOU_MUST_CHOOSE_A_ROOM"), this);
                return false;
            }
            
            // An article is required, either picked through ChooseOfferedArticle or created
            // through NewOfferedArticle.
            if (Empty(this.oOAContainer.Item))
            {
                InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_YOU_MUST_CHOOSE_AN_OFFERED_ARTICLE_OR_NEW"), this);
                return false;
            }

			return true;
		}
	}
}
