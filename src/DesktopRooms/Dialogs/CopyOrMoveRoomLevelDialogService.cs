using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Languages;
using Torvoza.Galtenix.View;

namespace Desktop.Rooms.Dialogs
{
    /// <summary>
    /// Offers the projects (their root) and their room levels, each project followed by its
    /// levels, in the selector dialog.
    /// </summary>
    public class CopyOrMoveRoomLevelDialogService : ICopyOrMoveRoomLevelDialogService
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public CopyOrMoveRoomLevelDialogService(IDbItemBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public object ShowCopyOrMoveRoomLevelDialog()
        {
            return SelectorDialog.Show(Language.GetLang("LANG_SELECT"), GetTargets(), "Name");
        }

        /// <summary>Each project, then its room levels by number.</summary>
        private List<object> GetTargets()
        {
            var levels = builderFactory.Get<RoomLevel>().Get().ToLookup(level => level.ProjectId);
            var targets = new List<object>();
            foreach (var project in builderFactory.Get<ProjectEntity>().Get().OrderBy(project => project.Id))
            {
                targets.Add(project);
                targets.AddRange(levels[project.Id].OrderBy(level => level.Number));
            }
            return targets;
        }
    }
}
