/*
 * Backs the team/project selection dialog. Teams are loaded from Bimplus on first read. Projects
 * are loaded for the selected team on first read and dropped whenever the team changes, so the
 * next read fetches the new team's list. OK is enabled when both a team and a project are chosen;
 * it sets DialogResult to true and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModels;
using Integration.Bimplus;

namespace Desktop.Bimplus.Dialogs
{
    public class TeamProjectViewModel : ViewModel
    {
        private readonly IBimplusApi bimplusApi;

        public TeamProjectViewModel(IBimplusApi bimplusApi)
        {
            this.bimplusApi = bimplusApi;
            this.OkCommand = new DelegateCommand(a => { this.DialogResult = true; this.Close(); }, p => this.CanOk);
        }

        private IEnumerable<TeamViewModel> teams;
        public IEnumerable<TeamViewModel> Teams
        {
            get
            {
                if (this.teams == null)
                {
                    // Task.Run followed by Wait runs the async call on a pool thread while the
                    // caller blocks; a failure surfaces as an AggregateException, which is not
                    // caught here.
                    var teamsDto = Task.Run(() => this.bimplusApi.GetTeamsAsync());
                    teamsDto.Wait();
                    // Select is deferred, so the cached value is a query, and each enumeration
                    // creates new TeamViewModel objects from the stored result.
                    this.teams = teamsDto.Result.Select(dto => new TeamViewModel(dto.Slug, dto.DisplayName));
                }
                return this.teams;
            }
        }

        private IEnumerable<ProjectViewModel> projects;
        public IEnumerable<ProjectViewModel> Projects
        {
            get
            {
                if (this.projects == null)
                {
                    if (this.Team != null)
                    {
                        try
                        {
                            var projectsDto = Task.Run(() => this.bimplusApi.GetProjectsAsync(this.Team.Slug));
                            projectsDto.Wait();
                            this.projects = projectsDto.Result.Select(dto => new ProjectViewModel(dto.Id, dto.Name));
                        }
                        catch (AggregateException)
                        {
                            this.projects = new List<ProjectViewModel>();
                        }
                    }
                    else
                    {
                        // With no team selected the list is empty and is cached until the team
                        // changes.
                        this.projects = new List<ProjectViewModel>();
                    }
                }
                return this.projects;
            }
        }

        private TeamViewModel team;
        public TeamViewModel Team
        {
            get => this.team;
            set
            {
                if (value != this.team)
                {
                    this.team = value;
                    // Clearing the cache and notifying Projects makes the binding re-read the list
                    // for the new team; Project keeps its previous value.
                    this.projects = null;
                    this.Notify(nameof(this.Projects));
                    this.OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// TeamSlug is an empty string without a team, and ProjectId is Guid.Empty without a
        /// project.
        /// </summary>
        public string TeamSlug => this.Team?.Slug ?? string.Empty;

        private ProjectViewModel project;
        public ProjectViewModel Project
        {
            get => this.project;
            set
            {
                this.project = value;
                this.OkCommand.RaiseCanExecuteChanged();
            }
        }

        public Guid ProjectId => this.Project?.Id ?? Guid.Empty;

        public DelegateCommand OkCommand { get; set; }

        public bool CanOk => this.Team != null && this.Project != null;
    }
}
