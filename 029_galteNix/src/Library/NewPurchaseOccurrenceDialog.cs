using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
namespace Library
{
	/// <summary>
	/// Base dialog for a purchase. Saving requires a room and an offered article; derived dialogs
	/// supply the offer, quantity fields and save.
	/// </summary>
	public class NewPurchaseOccurrenceDialog : DialogWindow
	{
        protected Project              oProject;
        protected int nRoomId;
        
        protected SingleLineEdit oRoomFuncNoSLE;
        protected LevelItem oItem;

        protected GUIElementDBItemContainer oOAContainer;
        protected GUIElementNumeric oGEQuantity;
        protected GUIElementComboBox oGEOwner;
                
        protected PurchaseOccurrence oNewOccurrence;

        public virtual PurchaseOccurrence Occurrence
        {
            get { return oNewOccurrence; }
        }
        public virtual Offer Offer
        {
            get
            {
                // Derived dialogs must override this; the base version shows an error and returns
                // null, which would reach the choose and new-article dialogs as the offer.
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
            OfferedArticleChooseDialog oDialog = new OfferedArticleChooseDialog(this, oProject, this.Offer);
            oDialog.Show(3);
            if(oDialog.Result == 1)
            {
                OfferedArticle ChoosenItem = oDialog.ChoosenOfferedArticle;
                // An empty pick leaves the current item in the container unchanged.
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
            ShowNormalCursor();
            oDialog.Show(3);
            // The wait cursor covers the work that follows the room dialog and is reset to normal
            // before leaving.
            ShowWaitCursor();
            if(oDialog.Result == 1)
            {
                Room ChoosenRoom = (Room)oDialog.ChoosenItem;
                if(!Empty(ChoosenRoom))
                {
                    this.nRoomId = ChoosenRoom.ID;
                    oRoomFuncNoSLE.TextValue = ChoosenRoom.RoomFunctionNumber;
                }
                   
            }
            ShowNormalCursor();
			return;
		}

        public virtual void NewOfferedArticle(params __Usual[] a)
        {
            NewOfferedArticleDialog oDialog;
            // The offered article is created before the dialog opens and is only placed in the
            // container when the dialog returns 1; on cancel it is dropped.
            OfferedArticle oNewOA = new OfferedArticle(0,this.oProject, this.Offer,(Article)null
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
            // Derived dialogs must override this with their own save step; the base version only
            // reports the error and closes with result 0.
            ErrorMsgBox(Language.GetLang("LANG_ERROR"), "NewPurchaseOccurrenceDialog:Ok() must be overwritten", this);            
            EndDialog(0);
            return;
        }
        
		public virtual bool ValidateData(params __Usual[] a)
		{
            
            // A room id of zero counts as empty, so zero means no room has been chosen yet.
            if(Empty(nRoomId))
            {
                InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_YOU_MUST_CHOOSE_A_ROOM"), this);
                return false;
            }
            
            if (Empty(this.oOAContainer.Item))
            {
                InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_YOU_MUST_CHOOSE_AN_OFFERED_ARTICLE_OR_NEW"), this);
                return false;
            }

			return true;
		}
	}
}
