/*
 * Holds the context of one open project for legacy code: its number, name, constructor,
 * application data and a factory for SQL executers. Server, database and user are read through
 * AppData on each access. The constructor builds the item cache and the classification cache,
 * while the room, room level and standard room builders are created lazily and dropped by
 * ClearBuilders. Per-project preferences are stored under a current-user registry key built from
 * server, database and project number. Default priority and owner come from database preferences,
 * and priority falls back to the priority table.
 */
#region

using Domain;
using Domain.DynGui;
using Domain.Services;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Infrastructure.Data;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Torvoza.Galtenix.Library;
using System;

using Microsoft.Win32;
using Desktop.Common;
using Desktop.Common.Connection.Infrastructure;
#endregion

namespace Torvoza.Galtenix.Classes
{
    public class ProjectBase : IProject
    {
        #region Fields

        private IDbItemBuilder<Domain.Room> roomBuilder;

        private IDbItemBuilder<Domain.RoomLevel> roomlevelBuilder;

        private IDbItemBuilder<RoomTemplate> standardroomBuilder;

        private IWindowCacheProvider windowCacheProvider;

        /// <summary>
        /// Invoked on every use, so each query gets the executer the factory returns at that
        /// moment.
        /// </summary>
        private readonly Func<ISqlExecuter> getExecuter;

        #endregion

        #region Constructors and Destructors

        public ProjectBase(
            string constructor,
            string number,
            string name,
            BaseAppData appData,
            Func<ISqlExecuter> getExecuter)
        {
            Number = number;
            Name = name;
            AppData = appData;
            this.getExecuter = getExecuter;
            Constructor = constructor;
            // This builder factory resolves the project through this instance, whereas the lazy
            // builders below resolve it through CurrentInstance.
            Cache = new ItemsCache(DbItemMapperFactory.Instance,
                DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => this, DbItemMapperFactory.Instance));
            // The user name is read through AppData each time the cache asks for it, not captured
            // here.
            ClassificationEntriesCache = new UserClassificationEntriesCache(this.getExecuter, () => AppData.User.UserName);
            ConnectedToIfcChanged = new WeakEvent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The lazy builders read this static when their project lambda runs, so they work against
        /// whatever project it holds then, not necessarily this one.
        /// </summary>
        public static ProjectBase CurrentInstance { get; set; }

        /// <summary> X# semantics: a USUAL holds any object, so the legacy code passes a project where a USUAL is taken. </summary>
        public static implicit operator XSharp.__Usual(ProjectBase project) => new XSharp.__Usual(project);

      

        public IWindowCacheProvider WindowCacheProvider
        {
            // With no explicit value, the container is queried on every read; assigning null
            // restores that fallback.
            get => windowCacheProvider ?? Frontend.Infrastructure.DI.Container.Instance.Get<IWindowCacheProvider>();
            set => windowCacheProvider = value;
        }

        public BaseAppData AppData { get; private set; }

        public string Name { get; private set; }

        public string Number { get; private set; }

        public string Id => Number;

        [Obsolete("This is for legacy support only. Use dependency injection to acquire this.")]
        public ISqlExecuter SqlExecuter => AppData.SqlExecuter;

        /// <summary> The open database connection the project's queries run on. </summary>
        public SqlConnection Connection => SqlConnection.Current;

        public string DatabaseName => AppData.DatabaseName;

        public string ServerName => AppData.ServerName;

        public User CurrentUser => AppData.User;

        /// <summary>
        /// For example, server "srv", database "db" and number "42" give Projects\srv\db\42.
        /// </summary>
        public string RelativeProjectRegistryKey => "Projects\\{0}\\{1}\\{2}".FormatWith(AppData.ServerName, AppData.DatabaseName, Number);

        /// <summary>
        /// The same path as RelativeProjectRegistryKey under Software\galteNix; the registry
        /// methods below prefix it with HKEY_CURRENT_USER.
        /// </summary>
        public string FullProjectRegistryKey => "Software\\galteNix\\Projects\\{0}\\{1}\\{2}"
            .FormatWith(AppData.ServerName, AppData.DatabaseName, Number);

        #endregion

        #region Constructor

        public string Constructor { get; private set; }

        #endregion

        #region Connection to ifc

        public WeakEvent ConnectedToIfcChanged { get; set; }

        public bool ConnectedToIfc { get; set; }

        #endregion
        #region Properties

       

        public ItemsCache Cache { get; private set; }

        public UserClassificationEntriesCache ClassificationEntriesCache { get; private set; }

        #endregion
        #region Builders

        public IDbItemBuilder<Domain.Room> RoomBuilder
        {
            // Built on first access and reused afterwards; ClearBuilders nulls it so the next
            // access builds a new one.
            get { return roomBuilder?? (roomBuilder = DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => CurrentInstance, DbItemMapperFactory.Instance).Get<Domain.Room>()); }
        }

        public IDbItemBuilder<Domain.RoomLevel> RoomLevelBuilder
        {
            get { return roomlevelBuilder?? (roomlevelBuilder = DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => CurrentInstance, DbItemMapperFactory.Instance).Get<Domain.RoomLevel>());}
        }

        public IDbItemBuilder<RoomTemplate> StandardRoomBuilder
        {
            get
            {
                return standardroomBuilder?? (standardroomBuilder = DbItemBuilderFactory
                    .CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => CurrentInstance, DbItemMapperFactory.Instance).Get<RoomTemplate>());
            }
        }

        /// <summary>
        /// The room, room level and standard room builders are reset.
        /// </summary>
        public void ClearBuilders()
        {
            roomBuilder = null;
            roomlevelBuilder = null;
            standardroomBuilder = null;
        }

        #endregion
        #region Public Methods and Operators



     

        public string GetPreferenceValue(string key)
        {
            return AppData.GetPreferenceValue(key);
        }

        public void WriteRegistryProjectPreference(string key, string value) => Registry.SetValue(@"HKEY_CURRENT_USER\" + FullProjectRegistryKey, key, value);

        public string ReadRegistryProjectPreference(string key, string defaultValue = "")
        {
            var registryValue = Registry.GetValue(@"HKEY_CURRENT_USER\" + FullProjectRegistryKey, key, defaultValue);
            // Registry.GetValue returns null when the key itself does not exist, so a missing
            // project key also yields the default.
            if (registryValue == null)
            {
                return defaultValue;
            }

            return registryValue.ToString();
        }
        /// <summary>
        /// Returns the default priority for reservations. Returns the first priority if there is no other priority defined.
        /// Throws an exception if there is no priority defined.
        /// </summary>
        /// <returns>The default priority for reservations.</returns>
        public string GetDefaultPriority()
        {
            // The database preference takes precedence; an empty value triggers the table lookup
            // below.
            var priority = AppData.GetDatabasePreference("default-priority", string.Empty)
                .ToString();
            if (string.IsNullOrEmpty(priority))
            {
                // Takes the lowest priority value, ordered ascending with LIMIT 1; a failed query
                // or an empty table leaves priority empty.
                var result = getExecuter.Invoke().ExecuteQuery("SELECT * FROM article_room_priority ORDER BY priority LIMIT 1");
                if (result.Success && result.RowCount > 0)
                {
                    priority = result.FieldGetStringByName("priority")
                        .Trim();
                }
            }

            // Reached with an empty value only when both the preference and the table gave
            // nothing.
            if (string.IsNullOrEmpty(priority))
            {
                throw new GaltenixException(
                    Languages.Language.GetLangWithPunctuation(
                        "LANG_THERE_ARE_NO_ITEM_PRIORITIES_DEFINED_SO_PLEASE_INSERT_AT_LEAST_ONE_PRIORITY_IN_THE_ADMINISTRATION"));
            }

            // Trimmed here because a value taken from the preference was not trimmed above.
            return priority.Trim();
        }

        public string GetDefaultOwner()
        {
            // Unlike the priority, there is no fallback or exception, so an unset preference
            // returns an empty string.
            return AppData.GetDatabasePreference("default-owner", string.Empty)
                .ToString();
        }

        #endregion
    }
}
