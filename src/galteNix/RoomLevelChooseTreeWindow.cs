using XSharp;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// The choose tab of the room chooser (RoomChooseDialog): the project's room levels with the rooms
/// under each, limited by the caller's condition and its parameters.
/// </summary>
public class RoomLevelChooseTreeWindow : DBItemChooseTreeWindow
{
    public RoomLevelChooseTreeWindow(object oOwner, Project oProject, string cWhereCondition, bool lAllProjects, __Array aWhereParams)
        : base(oOwner, oProject)
    {
        // The tree hangs under this project's top item, so it shows this project's levels even
        // when the search tab looks in all projects.
        var oLevelFactory = new RoomLevelItemFactory(oProject);
        oLevelFactory.ExtraWhere = cWhereCondition;
        if (aWhereParams != null)
        {
            oLevelFactory.ExtraParams = aWhereParams;
        }
        aBuildFactories = new __Array(new __Usual[] { new __Usual(oLevelFactory) });
        oTopLevelItem = new RoomLevelTopItem(0, oProject.Name, oProject);
        BuildTreeView();

        // The room query reads the rooms of one level, so each level gets its own.
        var oItemFactory = new RoomItemFactory(oProject);
        oItemFactory.ExtraWhere = cWhereCondition;
        if (aWhereParams != null)
        {
            oItemFactory.ExtraParams = aWhereParams;
        }
        __Array aLevels = GetLevelItems();
        for (int i = 0; i < ALen(aLevels); i++)
        {
            var oLevel = __Usual.ToObject(aLevels[i]) as RoomLevel;
            if (oLevel != null)
            {
                oItemFactory.LimitItemParams = new __Array(new __Usual[] { oLevel.ID });
                _BuildLevelItems(oItemFactory);
            }
        }
    }
}
