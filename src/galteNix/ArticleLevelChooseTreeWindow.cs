using XSharp;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// The choose tab of the article chooser (ArticleChooseDialog): the article levels with the
/// articles under each, limited by the caller's condition and to the articles that the equipment
/// list type takes.
/// </summary>
public class ArticleLevelChooseTreeWindow : DBItemChooseTreeWindow
{
    public ArticleLevelChooseTreeWindow(object oOwner, Project oProject, string cWhereCondition, Domain.EquipmentListType oListType)
        : base(oOwner, oProject)
    {
        var oLevelFactory = new ArticleLevelItemFactory(oProject, oListType);
        oLevelFactory.ExtraWhere = cWhereCondition;
        aBuildFactories = new __Array(new __Usual[] { new __Usual(oLevelFactory) });
        oTopLevelItem = new ArticleLevelTopItem(0, oProject.Name, oProject);
        BuildTreeView();

        // The article query reads the articles of one level, so each level gets its own.
        var oItemFactory = new ArticleItemFactory(oProject, oListType);
        oItemFactory.ExtraWhere = cWhereCondition;
        __Array aLevels = GetLevelItems();
        for (int i = 0; i < ALen(aLevels); i++)
        {
            var oLevel = __Usual.ToObject(aLevels[i]) as Torvoza.Galtenix.Classes.ArticleLevel;
            if (oLevel != null)
            {
                oItemFactory.LimitItemParams = new __Array(new __Usual[] { oLevel.ID });
                _BuildLevelItems(oItemFactory);
            }
        }
    }
}
