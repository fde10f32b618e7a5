/*
 * Configures the dynamic-GUI cache manager for function programs. It sets the display name and
 * turns on tab drawing and placement. Placement choices are built from a fixed project entry, an
 * all-functions entry and one entry for each room function structure in the item cache. It also
 * names the flag, group, group element and field relations and two dependent data tables. Cache
 * lookup and invalidation both go to the function program window cache of the passed provider.
 */
using System.Linq;
using System.Collections.Generic;
using Domain;
using Frontend.WPF.Services;

namespace Desktop.Common.DynGui.Manager
{
    public class FunctionProgramCacheManager : DynamicCacheManager
    {
        public FunctionProgramCacheManager(IMessageBoxService messageBoxService, IItemCache itemCache) : base(messageBoxService)
        {
            Name = Languages.Language.GetLang("LANG_FUNCTION_PROGRAM");
            DrawTab = true;
            UsePlacement = true;

            // Each option is a pair of display text and placement key. The project and
            // all-functions entries always come first, before any per-structure entries.
            var optioncollection = new List<object[]>
            {
                new object[]
                {
                    Languages.Language.GetLang("LANG_PROJECT"),
                    ProjectEntityPropertyMapper.DynGuiPlacementKey
                },
                new object[]
                {
                    Languages.Language.GetLang("LANG_FUNCTIONS") + " [" + Languages.Language.GetLang("LANG_ALL") + "]",
                    RoomLevelPropertyMapper.DynGuiPlacementKey
                },
            };

            // Structures are added in Position order, each keyed by the room-level key plus an
            // underscore and the position. For example, position 3 yields the room-level key
            // followed by "_3".
            foreach (var tab in itemCache.Items<RoomFunctionStructureName>().OrderBy(l => l.Position))
            {
                optioncollection.Add(new object[]
                {
                    tab.Name,
                    $"{RoomLevelPropertyMapper.DynGuiPlacementKey}_{tab.Position}"
                });
            }

            PlacementOptions = optioncollection;

            FlagRelation = "function_program_flag";
            GroupRelation = "function_program_group";
            GroupElementRelation = "function_program_group_element";
            FieldRelation = "function_program_field";
            DataDependentTables = new[]
            {
                "function_program_data_function_structure",
                "function_program_data_project"
            };
            // Created after the relation names are assigned, because it takes them as constructor
            // arguments and would otherwise receive unset values.
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }
        public override string ConfirmSavingCacheMessage => Languages.Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_FUNCTION_PROGRAM");

        /// <summary>
        /// A new settings object is created on every read.
        /// </summary>
        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.FunctionProgramCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.FunctionProgramWindowCache;
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateFunctionProgramWindowCache();
    }
}
