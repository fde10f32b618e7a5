/*
 * Persists an in-memory window layout to database tables whose names a subclass supplies through
 * the relation properties. The layout is a tree of flags, groups, group elements and fields. Save
 * walks the tree top-down: each flag is inserted, updated or deleted, then its groups, their group
 * elements and their fields. A parent's newly returned number is stored on the cache before its
 * children are written with it. Deleting a stored node first counts rows in DataDependentTables
 * and asks the user before removing them, and queued value renames are carried into those tables
 * after the structure is written.
 */
namespace Desktop.Common.DynGui.Manager
{
    using Domain.DynGui;
    using Frontend.WPF.Services;
    using Infrastructure;
    using Infrastructure.Data;
    using Desktop.Common.Connection.Infrastructure;
    using Languages;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Manages dynamic cache.
    /// </summary>
    public abstract class DynamicCacheManager
    {
        /// <summary>
        /// Value changes queued by AddDependentObject. Save applies them to DataDependentTables
        /// after the tree has been written and then empties the list. An early false return from
        /// Save leaves them queued for the next call.
        /// </summary>
        private readonly List<DependentObject> dependentObjects;
        /// <summary>
        /// Shows the yes/no warnings that let the user cancel a possibly data-losing type change or
        /// the removal of rows from the dependent tables.
        /// </summary>
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicCacheManager"/> class.
        /// </summary>
        /// <param name="messageBoxService">The message box service.</param>
        protected DynamicCacheManager(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
            this.dependentObjects = new List<DependentObject>();
            // Starts empty, so IsDependent, CheckDependentValues and the dependent-value updates
            // return at once, without any query, until a subclass assigns table names.
            this.DataDependentTables = Array.Empty<string>();
        }

        /// <summary>
        /// Gets or sets the enable disable manager.
        /// </summary>
        /// <value>
        /// The enable disable manager.
        /// </value>
        public EnableDisableManager EnableDisableManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DynamicCacheManager"/> is used in placement mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if placement mode is used; otherwise, <c>false</c>.
        /// </value>
        public bool UsePlacement { get; set; }

        /// <summary>
        /// Gets or sets the placement options.
        /// </summary>
        /// <value>
        /// The placement options.
        /// </value>
        public IEnumerable<object[]> PlacementOptions { get; set; }

        /// <summary>
        /// Gets a value indicating whether this cache manager contains element type.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this cache manager contains element type; otherwise, <c>false</c>.
        /// </value>
        public bool ContainsElementType { get; set; }

        /// <summary>
        /// Gets the confirm saving cache message.
        /// </summary>
        /// <value>
        /// The confirm saving cache message.
        /// </value>
        public abstract string ConfirmSavingCacheMessage { get; }

        /// <summary>
        /// Gets or sets the data dependent tables.
        /// </summary>
        /// <value>
        /// The data dependent tables.
        /// </value>
        protected string[] DataDependentTables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [draw tab].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [draw tab]; otherwise, <c>false</c>.
        /// </value>
        protected bool DrawTab { get; set; }
        
        /// <summary>
        /// Gets or sets the field relation.
        /// </summary>
        /// <value>
        /// The field relation.
        /// </value>
        protected string FieldRelation { get; set; }

        /// <summary>
        /// Gets or sets the flag relation.
        /// </summary>
        /// <value>
        /// The flag relation.
        /// </value>
        protected string FlagRelation { get; set; }

        /// <summary>
        /// Gets or sets the group relation.
        /// </summary>
        /// <value>
        /// The group relation.
        /// </value>
        protected string GroupRelation { get; set; }

        /// <summary>
        /// Gets or sets the group element relation.
        /// </summary>
        /// <value>
        /// The group element relation.
        /// </value>
        protected string GroupElementRelation { get; set; }

        /// <summary>
        /// Gets or sets the name of the cache manager.
        /// </summary>
        /// <value>
        /// The name of the cache manager.
        /// </value>
        protected string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DynamicCacheManager"/> is placement.
        /// </summary>
        /// <value>
        ///   <c>true</c> if placement is not null; otherwise, <c>false</c>.
        /// </value>
        protected bool PlacementNotNull { get; set; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public abstract IDynCacheSettings Settings { get; }

        /// <summary>
        /// Adds a dependent object.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public void AddDependentObject(FieldCache field, string oldValue, string newValue)
        {
            // Only queued here; nothing is written until Save. There, an empty or null newValue
            // deletes rows holding oldValue, and any other newValue replaces it. Entries are not
            // merged, so recording the same field twice queues two operations, run in insertion
            // order.
            this.dependentObjects.Add(new DependentObject(field, oldValue, newValue));
        }

        /// <summary>
        /// Gets all data enum changes.
        /// </summary>
        /// <param name="windowCache">The window cache.</param>
        /// <returns>A list of field caches.</returns>
        public IList<FieldCache> GetAllFieldsWithDataEnumChanges(WindowCache windowCache)
        {
            // Flattens flag → group → group element → field in that nesting order and keeps the
            // fields whose OldDataEnum is not null. The result is a new list, so adding to or
            // removing from it does not change the cache.
            return windowCache.Flags.SelectMany(flag => flag.Groups, (flag, group) => new { flag, group })
                              .SelectMany(x => x.group.GroupElements, (x, groupElement) => new { x, groupElement })
                              .SelectMany(x => x.groupElement.Fields, (x, field) => new { x, field })
                              .Where(x => x.field.OldDataEnum != null)
                              .Select(x => x.field)
                              .ToList();
        }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        /// <param name="windowCacheProvider">The window cache provider.</param>
        /// <returns>The window cache.</returns>
        public abstract WindowCache GetCache(IWindowCacheProvider windowCacheProvider);

        /// <summary>
        /// Invalidates the cache.
        /// </summary>
        /// <param name="windowCacheProvider">The window cache manager.</param>
        public abstract void InvalidateCache(IWindowCacheManager windowCacheProvider);

        /// <summary>
        /// Builds the specified executer.
        /// </summary>
        /// <param name="executer">The executer.</param>
        /// <returns>A window cache.</returns>
        public WindowCache Build(ISqlExecuter executer)
        {
            // The cache starts with only the subclass's Name and DrawTab. DynamicCacheBuilder
            // fills it from the database using Settings, and its result is returned.
            WindowCache windowCache = new WindowCache(this.Name, this.DrawTab);
            return new DynamicCacheBuilder().Build(windowCache, executer, this.Settings);
        }

        /// <summary>
        /// Checks whether any children has changed.
        /// </summary>
        /// <param name="windowCache">The window cache.</param>
        /// <returns><c>true</c> if a child has changed; otherwise, <c>false</c></returns>
        public bool HasAnyChildrenChanged(WindowCache windowCache)
        {
            // Checks depth-first, testing each parent before its children, and stops at the first
            // HasChanged found. A window with no flags yields false.
            foreach (FlagCache flagCache in windowCache.Flags)
            {
                if (flagCache.HasChanged)
                {
                    return true;
                }

                foreach (GroupCache groupCache in flagCache.Groups)
                {
                    if (groupCache.HasChanged)
                    {
                        return true;
                    }

                    foreach (GroupElementCache groupElementCache in groupCache.GroupElements)
                    {
                        if (groupElementCache.HasChanged)
                        {
                            return true;
                        }

                        if (groupElementCache.Fields.Any(field => field.HasChanged))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified field is dependent.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="executer">The executer involved in the dependency.</param>
        /// <returns><c>true</c> if the field is dependent; otherwise, <c>false</c>.</returns>
        public bool IsDependent(FieldCache field, ISqlExecuter executer)
        {
            // With no dependent tables nothing can reference the field, so no query is sent.
            if (this.DataDependentTables.Length == 0)
            {
                return false;
            }

            List<string> fieldParameters = new List<string>();

            // Build query
            string query = "SELECT 0";
            // Each table adds one count subquery plus its four key values, in the same order as
            // the placeholders. With two tables the query becomes SELECT 0 + (count from the
            // first) + (count from the second) and takes eight parameters.
            foreach (string table in this.DataDependentTables)
            {
                query += " + (SELECT count(*) FROM " + table + " WHERE flag_no=? AND group_no=? AND group_element_no=? AND field_no=?) ";
                fieldParameters.Add(field.FlagNo);
                fieldParameters.Add(field.GroupNo);
                fieldParameters.Add(field.GroupElementNo);
                fieldParameters.Add(field.FieldNo);
            }

            // Convert the list to an array for executing the query
            object[] fieldParametersArray = new object[fieldParameters.Count];
            // Copies the collected key strings into an object array, the parameter form the
            // executer call below takes.
            for (int i = 0; i < fieldParameters.Count; i++)
            {
                fieldParametersArray[i] = fieldParameters[i];
            }

            // Execute the query
            using (ISqlEnumerableResult result = executer.ExecuteQueryParams(query, fieldParametersArray))
            {
                // A failed query is reported as not dependent.
                if (!result.Success)
                {
                    return false;
                }

                // The result holds the summed count across all tables, so one matching row in any
                // table makes the field dependent.
                return result.FieldGetInt(1) > 0;
            }
        }

        /// <summary>
        /// Saves the specified window cache.
        /// </summary>
        /// <param name="windowCache">The window cache.</param>
        /// <param name="executer">The executer.</param>
        /// <returns><c>true</c> if the window cache is saved; otherwise, <c>false</c>.</returns>
        public bool Save(WindowCache windowCache, ISqlExecuter executer)
        {
            // Save flags
            if (windowCache.Flags.Any(f => !this.SaveFlag(f, executer)))
            {
                // Any stops at the first flag that fails, so later flags stay unsaved and the
                // queued dependent values stay queued.
                return false;
            }

            // Remove deleted flags
            windowCache.RemoveDeletedFlags();

            // Update enabled/disabled by fields
            if (this.EnableDisableManager.UpdateEnableDisabledByValues())
            {
                // Save flags again as one of the fields may has changed after updating enabled/disabled by fields
                if (windowCache.Flags.Any(flag => !this.SaveFlag(flag, executer)))
                {
                    // The first pass reset HasChanged and IsNew on every node it wrote, so this
                    // pass updates only nodes marked changed again since then.
                    // EnableDisableManager must be assigned before Save, because it is
                    // dereferenced above.
                    return false;
                }
            }

            // Dependent values are applied only after the tree is saved, so newly inserted fields
            // already carry the numbers the database assigned to them.
            if (this.dependentObjects != null && this.dependentObjects.Count > 0)
            {
                foreach (DependentObject dependentObject in this.dependentObjects)
                {
                    // An empty or null new value means the old value was removed, so matching rows
                    // are deleted; otherwise rows holding the old value are rewritten to the new
                    // one. Neither call can change Save's result.
                    if (string.IsNullOrEmpty(dependentObject.NewValue))
                    {
                        // Delete old value
                        this.DeleteDependentValues(dependentObject.Field, dependentObject.OldValue, executer);
                    }
                    else
                    {
                        // Modify old value to new value only if it is possible
                        this.UpdateDependentValues(dependentObject.Field, dependentObject.OldValue, dependentObject.NewValue, executer);
                    }
                }

                // Clears the list because all the operations are done before calling this method
                this.dependentObjects.Clear();
            }

            // Reaching here means every flag, group, element and field was written, or kept after
            // the user declined its deletion.
            return true;
        }
        
        /// <summary>
        /// Writes one field according to its state. New and not deleted: insert and read back the
        /// assigned number and guid. Deleted: remove it only if it was ever stored. Otherwise:
        /// update only when changed. Returns false on a failed statement so the callers stop
        /// saving. After an insert, an update or an unchanged pass, the state flags and the
        /// old-property snapshot are reset.
        /// </summary>
        private bool SaveField(FieldCache field, ISqlExecuter executer)
        {
            // Insert
            string insertStatement =
                string.Format(
                    "INSERT INTO {0} (field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, read_only, field_label, field_position, field_label_show,width, height, owner_alignment, guid, data_type) "
                    + "VALUES ((SELECT COALESCE((SELECT Max(field_no)::integer + 1 FROM {1} WHERE group_element_no=? AND group_no=? AND flag_no=?), '10')), ?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?) "
                    + "RETURNING field_no, guid",
                    this.FieldRelation,
                    this.FieldRelation);

            // Update
            string updateStatement =
                string.Format(
                    "UPDATE {0} SET description=?, type=?, default_num=?, default_logic=?, default_char=?, data_enum=?, disabled_by=?, gui_num=?, gui_logic=?, gui_char=?, is_gui=?, read_only=?, field_label=?, field_position=?, field_label_show=?, width=?, height=?, owner_alignment=?, guid=?, data_type=? "
                    + "WHERE field_no=? AND group_element_no=? AND group_no=? AND flag_no=?",
                    this.FieldRelation);

            // Delete
            string deleteStatement =
                string.Format(
                "DELETE FROM {0} WHERE field_no=? AND group_element_no=? AND group_no=? AND flag_no=?",
                this.FieldRelation);

            // Delete invalid disabled_by [3] reference
            string updateInvalidRefStatement =
                "UPDATE " + this.FieldRelation + " SET disabled_by = '{}' WHERE disabled_by <> '{}' AND (SELECT count(*) FROM " + this.FieldRelation + " p WHERE " +
                "p.flag_no = " + this.FieldRelation + ".flag_no AND " +
                "p.group_no = trim(" + this.FieldRelation + ".disabled_by[3]) AND " +
                "p.group_element_no = trim(" + this.FieldRelation + ".disabled_by[2]) AND " +
                "p.field_no = trim(" + this.FieldRelation + ".disabled_by[1])) = 0;";

            // New field
            if (field.IsNew && !field.IsDeleted)
            {
                object dataEnum = null;
                // A data enum containing any nested array is stored as a two-dimensional string
                // array. Otherwise every element is cast to string, which throws if one is not a
                // string.
                if (((object[])field.DataEnum).Any(data => data is Array))
                {
                    dataEnum = this.FromObjectArrayTo2DArray((object[])field.DataEnum);
                }
                else
                {
                    dataEnum = ((object[])field.DataEnum).Cast<string>().ToArray();
                }

                // The first three values fill the numbering subquery and the next three fill the
                // key columns. The subquery takes the highest field_no in the same group element
                // plus one, or '10' when there is none, so existing numbers 10 and 11 give 12. The
                // rest follow the column list from description to data_type, so a new column needs
                // a value here and an entry in nullability at the same index.
                object[] parameters =
                    new object[]
                    {
                        field.GroupElement.GroupElementNo,
                        field.GroupElement.Group.GroupNo,
                        field.GroupElement.Group.Flag.FlagNo,
                        field.GroupElement.GroupElementNo,
                        field.GroupElement.Group.GroupNo,
                        field.GroupElement.Group.Flag.FlagNo,
                        field.Description,
                        FieldDataTypeHelper.GetFieldDatabaseValue(field.Type),
                        field.DefaultNumber,
                        field.DefaultLogic,
                        field.DefaultText,
                        dataEnum,
                        field.EnabledDisabledBy,
                        field.GuiNumber,
                        field.GuiLogic,
                        field.GuiText,
                        field.IsGui,
                        field.ReadOnly,
                        field.Label,
                        field.Position,
                        field.LabelShow,
                        field.Width,
                        field.Height,
                        field.OwnerAlignment,
                        field.Guid,
                        field.DataUnitType
                    };

                // Parallel to parameters: each entry is passed for the value at the same index, so
                // the two arrays must keep equal length and order (26 here, matching the 26
                // placeholders). The guid slot alone is given null.
                bool?[] nullability =
                    new bool?[]
                    {
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        true,
                        false,
                        true,
                        true,
                        true,
                        true,
                        true,
                        true,
                        true,
                        true,
                        false,
                        false,
                        true,
                        false,
                        false,
                        true,
                        true,
                        true,
                        null,
                        true
                    };

                // RETURNING hands back the number chosen by the subquery and the stored guid. They
                // are copied onto the cache so later updates and dependent-value changes target
                // the new row.
                using (ISqlEnumerableResult result = executer.ExecuteQueryParams(insertStatement, parameters, nullability))
                {
                    if (!result.Success)
                    {
                        return false;
                    }

                    field.FieldNo = result.FieldGetStringByName("field_no");
                    field.Guid = result.FieldGetStringByName("guid");
                    field.ResetIsDeleted();
                }
            }
            else
            {
                // Delete field
                if (field.IsDeleted)
                {
                    // Only delete fields which exist in the db, i.e. fields which are not new
                    if (!field.IsNew)
                    {
                        // Key order matches the WHERE clause used by both the dependency check and
                        // the delete: field, group element, group, flag.
                        object[] fieldParameters = new object[]
                        {
                            field.FieldNo,
                            field.GroupElement.GroupElementNo,
                            field.GroupElement.Group.GroupNo,
                            field.GroupElement.Group.Flag.FlagNo
                        };
                        // When the check refuses because the user declined or a query failed, the
                        // field is kept. Its deleted mark is cleared and saving continues as a
                        // success.
                        if (!this.CheckDependentValues("field_no=? AND group_element_no=? AND group_no=? AND flag_no=?", fieldParameters, executer))
                        {
                            field.ResetIsDeleted();
                            return true;
                        }

                        if (!executer.ExecuteNoneQueryParams(deleteStatement, fieldParameters))
                        {
                            return false;
                        }

                        // From data type = 'Reference data' to other data type
                        if (field.Type == Infrastructure.FieldDataType.ReferenceData)
                        {
                            // After a reference-data field is deleted, every row whose disabled_by
                            // names a field that no longer exists in the same flag gets
                            // disabled_by reset to an empty array. The array holds field, group
                            // element and group numbers at positions 1, 2 and 3.
                            if (!executer.ExecuteNoneQueryParams(updateInvalidRefStatement))
                            {
                                return false;
                            }
                        }
                    }

                    // Returns before the reset calls below; the element removes still-deleted
                    // fields from the cache afterwards. A field both new and deleted was never
                    // stored, so nothing is sent for it.
                    return true;
                }

                // Update the field that is in the db
                if (field.HasChanged)
                {
                    object dataEnum = null;
                    if (((object[])field.DataEnum).Any(data => data is Array))
                    {
                        dataEnum = this.FromObjectArrayTo2DArray((object[])field.DataEnum);
                    }
                    else
                    {
                        dataEnum = ((object[])field.DataEnum).Cast<string>().ToArray();
                    }

                    // Twenty SET values come first and the four key columns last, matching the
                    // placeholders of the update statement.
                    object[] fieldParameters =
                        new object[]
                        {
                            field.Description,
                            FieldDataTypeHelper.GetFieldDatabaseValue(field.Type),
                            field.DefaultNumber,
                            field.DefaultLogic,
                            field.DefaultText,
                            dataEnum,
                            field.EnabledDisabledBy,
                            field.GuiNumber,
                            field.GuiLogic,
                            field.GuiText,
                            field.IsGui,
                            field.ReadOnly,
                            field.Label,
                            field.Position,
                            field.LabelShow,
                            field.Width,
                            field.Height,
                            field.OwnerAlignment,
                            field.Guid,
                            field.DataUnitType,
                            field.FieldNo,
                            field.GroupElement.GroupElementNo,
                            field.GroupElement.Group.GroupNo,
                            field.GroupElement.Group.Flag.FlagNo
                        };

                    // 24 entries, index-aligned with the update values; the guid slot is again
                    // given null.
                    bool?[] fieldNullability =
                        new bool?[]
                        {
                            true,
                            false,
                            true,
                            true,
                            true,
                            true,
                            true,
                            true,
                            true,
                            true,
                            false,
                            false,
                            true,
                            false,
                            false,
                            true,
                            true,
                            true,
                            null,
                            true,
                            false,
                            false,
                            false,
                            false
                        };

                    if (!executer.ExecuteNoneQueryParams(updateStatement, fieldParameters, fieldNullability))
                    {
                        return false;
                    }

                    field.ResetIsDeleted();
                }
            }

            // Reached by inserts, updates and unchanged fields. Clearing the change flags and the
            // old-property snapshot makes the next save treat the field as stored and unmodified.
            field.ResetHasChanged();
            field.ResetIsNew();
            field.ResetOldProperties();
            return true;
        }

        /// <summary>
        /// Saves one group element's fields in order and asks for confirmation before a field whose
        /// type change may lose data. A No or a failed write stops the loop and makes the whole
        /// save return false. The loop runs over a copied list.
        /// </summary>
        private bool SaveFields(IEnumerable<FieldCache> fields, ISqlExecuter executer)
        {
            // Save
            foreach (FieldCache field in fields.ToList())
            {
                // From migrated datatype / from simple data type to 'Data set'
                if ((field.OldType != Infrastructure.FieldDataType.MigratedDataType)
                    || (field.OldGuiNumber != 0 && field.Type == Infrastructure.FieldDataType.SimpleDataType && field.GuiNumber < 6 && field.OldGuiNumber >= 6))
                {
                    // The message names the field on one line and the warning on the next. Example
                    // of the second condition: a field stored with gui number 7 that is now a
                    // simple data type with gui number 3 triggers it (7 is not 0, 3 < 6 and 7 >=
                    // 6).
                    string message =
                        Language.GetLang("LANG_FIELD")
                        + ": "
                        + field.FieldFlagNameWithoutDataTypeInfo
                        + Environment.NewLine
                        + Language.GetLang("LANG_POSSIBLE_LOSS_OF_DYNGUI_DATA");
                    // No cancels the save at this field. Fields already written, in this element
                    // or earlier ones, stay written.
                    if (this.messageBoxService.YesNoWarning(message) == System.Windows.MessageBoxResult.No)
                    {
                        return false;
                    }
                }

                if (!this.SaveField(field, executer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes one flag in the same way SaveField writes fields, then saves its groups. The
        /// insert takes its number from get_available_flag_number, called with the flag table's
        /// name. When UsePlacement is set, both statements gain a placement column with its own
        /// parameter. A deleted flag returns before its groups are visited.
        /// </summary>
        private bool SaveFlag(FlagCache flag, ISqlExecuter executer)
        {
            // Insert
            string insertSql =
                string.Format(
                    "INSERT INTO {0} (flag_no, name, flag_template, flag_position{1}) VALUES ((SELECT get_available_flag_number('{2}')), ?, ?, ?{3}) RETURNING flag_no",
                    this.FlagRelation,
                    this.UsePlacement ? ", placement" : string.Empty,
                    this.FlagRelation,
                    this.UsePlacement ? ", ?" : string.Empty);

            // Update
            string updateSql =
                string.Format(
                    "UPDATE {0} SET name = ?, flag_template = ?, flag_position = ?{1} WHERE flag_no = ?",
                    this.FlagRelation,
                    this.UsePlacement ? ", placement=?" : string.Empty);

            // Delete
            string deleteSql = "DELETE FROM " + this.FlagRelation + " WHERE flag_no = ?";

            // New flag
            if (flag.IsNew && !flag.IsDeleted)
            {
                // Name, template and position in column order. The placement value is appended
                // only when the statement was built with its extra placeholder, so the column list
                // and the parameter count stay in step.
                List<object> insertParameters = new List<object>() { flag.Name, flag.Template, flag.Position };
                List<bool?> insertNullability = new List<bool?>() { true, true, false };

                if (this.UsePlacement)
                {
                    insertParameters.Add(flag.Placement);
                    insertNullability.Add(null);
                }

                using (ISqlEnumerableResult result = executer.ExecuteQueryParams(insertSql, insertParameters.ToArray(), insertNullability.ToArray()))
                {
                    if (!result.Success)
                    {
                        return false;
                    }

                    // The returned number is stored before the groups are saved, since their
                    // inserts and keys read group.Flag.FlagNo.
                    flag.FlagNo = result.FieldGetStringByName("flag_no");
                    flag.ResetIsDeleted();
                }
            }
            else
            {
                // Delete flag
                if (flag.IsDeleted)
                {
                    // Only delete flags which exist in the db, i.e. flags which are not new
                    if (!flag.IsNew)
                    {
                        // Counts dependent rows for the whole flag. If the user declines or the
                        // check fails, the flag is kept and reported as saved.
                        if (!this.CheckDependentValues("flag_no=?", new object[] { flag.FlagNo }, executer))
                        {
                            flag.ResetIsDeleted();
                            return true;
                        }

                        // The method returns right after this delete and does not visit the flag's
                        // groups.
                        using (ISqlEnumerableResult result = executer.ExecuteQueryParams(deleteSql, flag.FlagNo))
                        {
                            if (!result.Success)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                // Update an existing flag
                if (flag.HasChanged)
                {
                    List<object> updateParameters = new List<object>() { flag.Name, flag.Template, flag.Position };
                    List<bool?> updateNullability = new List<bool?>() { true, true, false };

                    if (this.UsePlacement)
                    {
                        updateParameters.Add(flag.Placement);
                        updateNullability.Add(null);
                    }

                    // The flag number goes last because it fills the WHERE placeholder, after the
                    // optional placement value.
                    updateParameters.Add(flag.FlagNo);
                    updateNullability.Add(false);

                    if (!executer.ExecuteNoneQueryParams(updateSql, updateParameters.ToArray(), updateNullability.ToArray()))
                    {
                        return false;
                    }

                    flag.ResetIsDeleted();
                }
            }

            // Reset before the groups are saved, so a failure in a group still leaves this flag
            // marked as stored and unchanged.
            flag.ResetHasChanged();
            flag.ResetIsNew();

            // Save all groups
            if (flag.Groups.ToList().Any(g => !this.SaveGroup(g, executer)))
            {
                // Any stops at the first failing group. Deleted groups are dropped from the cache
                // only when all groups succeed.
                return false;
            }

            // Drops groups whose deleted mark survived saving. Groups kept after a declined delete
            // had their mark cleared, so they stay.
            flag.RemoveDeletedGroups();

            return true;
        }

        /// <summary>
        /// Applies the same pattern one level down. The insert numbers the group as the highest
        /// group_no in the flag plus one, or '10' for the first group, so existing groups 10 and 12
        /// give 13. Groups are keyed by group number plus flag number, and the group's elements are
        /// saved after it.
        /// </summary>
        private bool SaveGroup(GroupCache group, ISqlExecuter executer)
        {
            // Insert
            string insertSql =
                string.Format(
                    "INSERT INTO {0} (group_no, flag_no, group_label, group_help_text, pos_row, pos_column, frame, group_template) "
                    + "VALUES ((SELECT COALESCE((SELECT max(group_no)::integer + 1 FROM {1} WHERE flag_no=?), '10')),?,?,?,?,?,?,?) "
                    + "RETURNING group_no",
                    this.GroupRelation,
                    this.GroupRelation);

            // Update
            string updateSql =
                string.Format(
                    "UPDATE {0} SET group_label=?, group_help_text=?, pos_row=?, pos_column=?, frame=?, group_template=? WHERE group_no=? AND flag_no=?",
                    this.GroupRelation);

            // Delete
            string deleteSql =
                string.Format(
                "DELETE FROM {0} WHERE group_no=? AND flag_no=?",
                this.GroupRelation);

            // New group
            if (group.IsNew && !group.IsDeleted)
            {
                // The flag number appears twice: first for the numbering subquery, then for the
                // flag_no column.
                object[] parameters = new object[]
                {
                    group.Flag.FlagNo,
                    group.Flag.FlagNo,
                    group.Label,
                    group.HelpText,
                    group.RowPosition,
                    group.ColumnPosition,
                    group.IsFramed,
                    group.Template
                };
                // Eight entries aligned with the eight values above.
                bool?[] nullability = new bool?[]
                {
                    false,
                    false,
                    true,
                    true,
                    false,
                    false,
                    false,
                    true
                };
                using (ISqlEnumerableResult result = executer.ExecuteQueryParams(insertSql, parameters, nullability))
                {
                    if (!result.Success)
                    {
                        return false;
                    }

                    group.GroupNo = result.FieldGetStringByName("group_no");
                    group.ResetIsDeleted();
                }
            }
            else
            {
                // Delete group
                if (group.IsDeleted)
                {
                    // Only delete groups which exist in the db, i.e. groups which are not new
                    if (!group.IsNew)
                    {
                        // The check filters by flag and group, so dependent rows for every element
                        // and field of the group are counted together.
                        if (!this.CheckDependentValues("flag_no=? AND group_no=?", new object[] { group.Flag.FlagNo, group.GroupNo }, executer))
                        {
                            group.ResetIsDeleted();
                            return true;
                        }

                        // Values follow the delete's WHERE clause, group then flag, which is the
                        // reverse of the order used for the dependency check.
                        using (ISqlEnumerableResult result = executer.ExecuteQueryParams(deleteSql, group.GroupNo, group.Flag.FlagNo))
                        {
                            if (!result.Success)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                // Update the group that is in the db
                if (group.HasChanged)
                {
                    // Six SET values followed by the group and flag numbers for the WHERE clause.
                    object[] parameters = new object[]
                    {
                        group.Label,
                        group.HelpText,
                        group.RowPosition,
                        group.ColumnPosition,
                        group.IsFramed,
                        group.Template,
                        group.GroupNo,
                        group.Flag.FlagNo
                    };

                    bool?[] nullability = new bool?[]
                    {
                        true,
                        true,
                        false,
                        false,
                        false,
                        true,
                        false,
                        false
                    };

                    using (ISqlEnumerableResult result = executer.ExecuteQueryParams(updateSql, parameters, nullability))
                    {
                        if (!result.Success)
                        {
                            return false;
                        }

                        group.ResetIsDeleted();
                    }
                }
            }

            // As with flags, the group's own state is reset before its elements are written.
            group.ResetHasChanged();
            group.ResetIsNew();

            // Save all group elements
            if (group.GroupElements.ToList().Any(ge => !this.SaveGroupElement(ge, executer)))
            {
                return false;
            }

            group.RemoveDeletedGroupElements();

            return true;
        }

        /// <summary>
        /// ContainsElementType selects between two statement shapes. With it, the element_type
        /// column is written as "I" for input elements and "T" for all others. Without it, the
        /// column is left out of both the insert and the update.
        /// </summary>
        private bool SaveGroupElement(GroupElementCache groupElement, ISqlExecuter executer)
        {
            string insertSql;
            string updateSql;
            if (this.ContainsElementType)
            {
                // Insert
                insertSql =
                    string.Format(
                        "INSERT INTO {0} (group_element_no, group_no, flag_no, group_element_label, group_element_help_text, " +
                        "group_element_template, group_element_position, label_owner_alignment, element_type) " +
                        "VALUES ((SELECT COALESCE((SELECT Max(group_element_no)::integer + 1 FROM {1} WHERE group_no=? AND flag_no=?), '10')), " +
                        "?, ?, ?, ?, ?, ?, ?, ?) RETURNING group_element_no",
                        this.GroupElementRelation,
                        this.GroupElementRelation);

                // Update
                updateSql =
                    string.Format(
                        "UPDATE {0} SET group_element_label=?, group_element_help_text=?, group_element_template=?, " +
                        "group_element_position=?, label_owner_alignment=?, element_type=? WHERE group_element_no=? AND group_no=? AND flag_no=?",
                        this.GroupElementRelation);
            }
            else
            {
                // Insert
                insertSql =
                    string.Format(
                        "INSERT INTO {0} (group_element_no, group_no, flag_no, group_element_label, group_element_help_text, " +
                        "group_element_template, group_element_position, label_owner_alignment) " +
                        "VALUES ((SELECT COALESCE((SELECT Max(group_element_no)::integer + 1 FROM {1} WHERE group_no=? AND flag_no=?), '10')), " +
                        "?, ?, ?, ?, ?, ?, ?) RETURNING group_element_no",
                        this.GroupElementRelation,
                        this.GroupElementRelation);

                // Update
                updateSql =
                    string.Format(
                        "UPDATE {0} SET group_element_label=?, group_element_help_text=?, group_element_template=?, " +
                        "group_element_position=?, label_owner_alignment=? WHERE group_element_no=? AND group_no=? AND flag_no=?",
                        this.GroupElementRelation);
            }

            // Delete
            string deleteSql =
                string.Format(
                "DELETE FROM {0} WHERE group_element_no=? AND group_no=? AND flag_no=?",
                this.GroupElementRelation);

            // New group element
            if (groupElement.IsNew && !groupElement.IsDeleted)
            {
                // Group and flag numbers appear twice: first for the numbering subquery, which
                // takes the highest group_element_no in the group plus one or else '10', then for
                // the key columns.
                List<object> parameters = new List<object>
                {
                    groupElement.Group.GroupNo,
                    groupElement.Group.Flag.FlagNo,
                    groupElement.Group.GroupNo,
                    groupElement.Group.Flag.FlagNo,
                    groupElement.Label,
                    groupElement.HelpText,
                    groupElement.Template,
                    groupElement.Position,
                    groupElement.OwnerAlignment
                };
                // Nine entries for the nine values above. The element type entry is appended
                // together with its value, so the two lists stay aligned.
                List<bool?> nullability = new List<bool?>
                {
                    false,
                    false,
                    false,
                    false,
                    true,
                    true,
                    true,
                    false,
                    true
                };
                if (this.ContainsElementType)
                {
                    parameters.Add(groupElement.ElementType == Domain.DynGui.ElementType.Input ? "I" : "T");
                    nullability.Add(false);
                }

                using (ISqlEnumerableResult result = executer.ExecuteQueryParams(insertSql, parameters.ToArray(), nullability.ToArray()))
                {
                    if (!result.Success)
                    {
                        return false;
                    }

                    groupElement.GroupElementNo = result.FieldGetStringByName("group_element_no");
                    groupElement.ResetIsDeleted();
                }
            }
            else
            {
                // Delete group element
                if (groupElement.IsDeleted)
                {
                    // Only delete group elements which exist in the db, i.e. group element which are not new
                    if (!groupElement.IsNew)
                    {
                        // The order flag, group, element matches the dependency-check filter. The
                        // delete below passes the keys in the reverse order, which its own WHERE
                        // clause uses.
                        object[] deleteParameters = new object[]
                        {
                            groupElement.Group.Flag.FlagNo,
                            groupElement.Group.GroupNo,
                            groupElement.GroupElementNo,
                        };
                        if (!this.CheckDependentValues("flag_no=? AND group_no=? AND group_element_no=?", deleteParameters, executer))
                        {
                            groupElement.ResetIsDeleted();
                            return true;
                        }

                        using (ISqlEnumerableResult result = executer.ExecuteQueryParams(deleteSql, groupElement.GroupElementNo, groupElement.Group.GroupNo, groupElement.Group.Flag.FlagNo))
                        {
                            if (!result.Success)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }

                // Update the group element that is in the db
                if (groupElement.HasChanged)
                {
                    // SET values come first. The element type, when used, comes before the three
                    // key values appended below.
                    List<object> parameters = new List<object>
                    {
                        groupElement.Label,
                        groupElement.HelpText,
                        groupElement.Template,
                        groupElement.Position,
                        groupElement.OwnerAlignment
                    };
                    List<bool?> nullability = new List<bool?>
                    {
                        true,
                        true,
                        true,
                        false,
                        true,
                        false,
                        false,
                        false
                    };

                    if (this.ContainsElementType)
                    {
                        parameters.Add(groupElement.ElementType == Domain.DynGui.ElementType.Input ? "I" : "T");
                        nullability.Add(false);
                    }

                    // Keys are appended last to fill the WHERE placeholders: element, group, flag.
                    parameters.Add(groupElement.GroupElementNo);
                    parameters.Add(groupElement.Group.GroupNo);
                    parameters.Add(groupElement.Group.Flag.FlagNo);

                    using (ISqlEnumerableResult result = executer.ExecuteQueryParams(updateSql, parameters.ToArray(), nullability.ToArray()))
                    {
                        if (!result.Success)
                        {
                            return false;
                        }

                        groupElement.ResetIsDeleted();
                    }
                }
            }

            groupElement.ResetHasChanged();
            groupElement.ResetIsNew();

            // Save fields
            if (groupElement.Fields.Count > 0 && !this.SaveFields(groupElement.Fields, executer))
            {
                // A declined warning or a failed write in any field ends the save here, before
                // deleted fields are removed from the cache.
                return false;
            }

            groupElement.RemoveDeletedFields();

            return true;
        }

        /// <summary>
        /// Decides whether a delete may go ahead; fieldWhere holds the key filter and
        /// fieldParameters its values. With no dependent tables or no matching rows it returns
        /// true. Otherwise the user is asked, and on Yes the matching rows are deleted table by
        /// table before it returns true. False means the user declined or a query failed, and
        /// callers then keep the item.
        /// </summary>
        private bool CheckDependentValues(string fieldWhere, object[] fieldParameters, ISqlExecuter executer)
        {
            if (!this.DataDependentTables.Any())
            {
                return true;
            }

            List<object> parameters = new List<object>();

            // Build sql statement
            string statement = "SELECT 0";
            // One count per table, each repeating the full parameter set. With three tables and
            // the flag-level filter, the statement has three placeholders and gets the flag number
            // three times.
            foreach (string table in this.DataDependentTables)
            {
                statement += string.Format(" + (SELECT count(*) FROM {0} WHERE {1})", table, fieldWhere);
                parameters.AddRange(fieldParameters);
            }

            // Execute sql statement
            int count;
            using (ISqlEnumerableResult result = executer.ExecuteQueryParams(statement, parameters.ToArray()))
            {
                if (!result.Success)
                {
                    return false;
                }

                count = result.FieldGetInt(1);
            }

            if (count > 0)
            {
                string message = Language.GetLang("LANG_CONFIRM_DELETE_DYNAMIC_FIELD_2");

                // Abort delete
                if (this.messageBoxService.YesNoWarning(message) == System.Windows.MessageBoxResult.No)
                {
                    return false;
                }

                // Proceed with delete. First, remove references from other table that is linked to this field
                foreach (string table in this.DataDependentTables)
                {
                    // Check if any data exists
                    statement = string.Format("SELECT count(*) FROM {0} WHERE {1}", table, fieldWhere);
                    int tableCount;
                    using (ISqlEnumerableResult result = executer.ExecuteQueryParams(statement, fieldParameters))
                    {
                        if (!result.Success)
                        {
                            return false;
                        }

                        tableCount = result.FieldGetInt(1);
                    }

                    // Tables without matching rows are skipped, so a delete is sent only where
                    // rows exist.
                    if (tableCount != 0)
                    {
                        // Delete references
                        statement = string.Format("DELETE FROM {0} WHERE {1}", table, fieldWhere);
                        using (ISqlEnumerableResult result = executer.ExecuteQueryParams(statement, fieldParameters))
                        {
                            if (!result.Success)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes from each dependent table the rows of this field whose text_data equals the old
        /// value. Values follow the placeholder order, with the old value first. A failed delete in
        /// one table does not stop the others.
        /// </summary>
        private void DeleteDependentValues(FieldCache field, string oldValue, ISqlExecuter executer)
        {
            if (this.DataDependentTables.Length == 0)
            {
                return;
            }

            object[] fieldParameters = new object[] { oldValue, field.FlagNo, field.GroupNo, field.GroupElementNo, field.FieldNo };

            foreach (string table in this.DataDependentTables)
            {
                string statement = "DELETE FROM " + table + " WHERE text_data=? AND flag_no=? AND group_no=? AND group_element_no=? AND field_no=?";

                using (ISqlEnumerableResult result = executer.ExecuteQueryParams(statement, fieldParameters))
                {
                    if (!result.Success)
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a data enum of nested arrays into a rectangular string grid, with one row per
        /// entry and as many columns as the longest nested array. For example, {"a","b"} and {"c"}
        /// give a 2×2 grid whose cell [1,1] stays null. Every element must be an Array, or the size
        /// computation throws.
        /// </summary>
        private string[,] FromObjectArrayTo2DArray(object[] array)
        {
            // An empty data enum becomes a 0×0 grid.
            if (array.Length == 0)
            {
                return new string[0, 0];
            }

            // Calculate size and data
            int size = array.Cast<Array>().Select(nested => nested.Length).Max();

            string[,] result = new string[array.GetLength(0), size];
            for (int i = 0; i < array.GetLength(0); i++)
            {
                for (int j = 0; j < size; j++)
                {
                    // Object-array rows are copied cell by cell, each value converted with
                    // ToString.
                    if (array[i] is object[])
                    {
                        object[] values = array[i] as object[];
                        this.FillArrayRow(values, result, i);
                    }
                    else
                    {
                        string val = array[i].ToString();
                        result[i, j] = val;
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Writes values into one row starting at column 0; cells past values.Length keep their
        /// previous content. values.Length must not exceed the grid width, which holds because the
        /// grid is sized to the longest row.
        /// </summary>
        private void FillArrayRow(object[] values, string[,] result, int row)
        {
            for (int j = 0; j < values.Length; j++)
            {
                result[row, j] = values[j].ToString();
            }
        }

        /// <summary>
        /// Rewrites text_data from the old to the new value for this field in every dependent
        /// table. The new value comes first to match SET before WHERE. Results are not checked, so
        /// one table's outcome affects neither the rest nor Save.
        /// </summary>
        private void UpdateDependentValues(FieldCache field, string oldValue, string newValue, ISqlExecuter executer)
        {
            if (this.DataDependentTables.Length == 0)
            {
                return;
            }

            object[] fieldParameters = new object[] { newValue, oldValue, field.FlagNo, field.GroupNo, field.GroupElementNo, field.FieldNo };

            foreach (string table in this.DataDependentTables)
            {
                string statement = "UPDATE " + table + " SET text_data=? WHERE text_data=? AND flag_no=? AND group_no=? AND group_element_no=? AND field_no=?";

                executer.ExecuteNoneQueryParams(statement, fieldParameters);
            }
        }
    }
}
