/*
 * Holds the id and name of one Bimplus project as listed in the team/project dialog.
 */
using System;

namespace Desktop.Bimplus.Dialogs
{
    public class ProjectViewModel
    {
        public ProjectViewModel(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public Guid Id { get;  }
        public string Name { get; }
    }
}
