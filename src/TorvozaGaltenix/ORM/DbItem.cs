/*
 * Base for database entities whose columns are DbAttribute objects keyed by name id. Save chooses
 * insert, delete or update from the IsNew and IsDeleted flags and builds parameterised SQL against
 * DbRelationName. Inserts and updates send only qualifying attribute values, while updates and
 * deletes filter on every Id-typed attribute. Columns flagged as returning are read back through a
 * RETURNING clause and loaded into their attributes. The Executer runs each statement, and after a
 * successful one the attributes that were sent are marked saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Data.SqlExceptionHandling;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.Util;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.ORM
{
    public abstract class DbItem : DbParametricItem, INotifyPropertyChanged, IDbItem
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsDeleted { get; set; }
        public ProjectBase Project { get; set; }

        protected DbItem()
        {
            // An item starts as neither new nor deleted, so Save updates it unless IsNew is set
            // first.
            IsNew = false;
            IsDeleted = false;
            // The setter lets callers replace the executer, but the getter is private, so only
            // this class runs statements with it.
            this.Executer = new SqlExecuter(ErrorHandling.UI);
        }

        public ISqlExecuter Executer { private get; set; }

        public bool HasChanged
        {
            get
            {
                // An item pending insert or delete counts as changed even if no attribute value
                // changed.
                return IsNew || IsDeleted || IsModified;
            }
        }

        public object TryGetValue(string nameId)
        {
            DbAttribute attr;
            if (TryGetAttribute(nameId, out attr))
            {
                return attr.Value;
            }

            // A missing attribute yields this placeholder text rather than null or an exception.
            return "(Not Available)";
        }

        public bool TryGetAttribute(string nameId, out DbAttribute attribute)
        {
            return Dbattributes.TryGetValue(nameId, out attribute);
        }

        /// <summary>
        /// Builds "UPDATE rel SET col = :key, ... WHERE id = :key" from the attributes that
        /// changed, have a value definition and are not external-from definitions. If none qualify,
        /// no SQL runs and the method returns true.
        /// </summary>
        public bool Update(string dbRelationName)
        {
            var attrSaved = new List<DbAttribute>();
            var param = new ParamDictionary();
            var cmd = new StringBuilder();
            cmd.AppendFormat("UPDATE {0} SET ", dbRelationName);
            bool opened = false;
            foreach (var attribute in Attributes)
            {
                if (attribute.HasChanged && attribute.Definition is DbValueAttributeDefinition && !(attribute.Definition is IDbExternalFromAttributeDefinition))
                {
                    var definition = (DbValueAttributeDefinition)attribute.Definition;

                    // The first qualifying attribute sets the flag; each later one is preceded by
                    // a comma.
                    if (opened) cmd.Append(", ");
                    else opened = true;

                    var parameter =
                        ParameterUtils.GetSqlParameter(attribute.Value, definition);
                    cmd.AppendFormat("{0} = :{1}", definition.DbAttribName, parameter.Key);
                    param.Add(parameter.Key, parameter.Value);
                    attrSaved.Add(attribute);
                }
            }

            if (opened)
            {
                cmd.Append(" WHERE ");
                // The WHERE parameters are added to the same dictionary as the SET values.
                cmd.Append(BuildWhereClause(Attributes, ref param));

                // Returning columns are taken from all attributes, not only the changed ones.
                var returningAttributes = Attributes.Where(_ => _.Definition.IsReturningAttribute).ToList();
                if (returningAttributes.Count > 0)
                {
                    cmd.AppendFormat(" RETURNING {0}", string.Join(", ", returningAttributes.Select(_ => _.Definition.ReturningSelectPart)));
                }

                return ExecuteCommand(cmd.ToString(), Attributes, attrSaved, param, returningAttributes);
            }

            return true;
        }

        /// <summary>
        /// Will make a clone of all attributes, and their values.
        /// </summary>
        public virtual DbItem Clone<TDbItem>() where TDbItem: DbItem, new()
        {
            // Values are set through each definition's CreateAttribute and LoadValue. IsNew and
            // IsDeleted are not copied here, and Project is shared by reference.
            DbItem clone = new TDbItem();
            clone.Project = this.Project;

            foreach (var attribute in Attributes)
            {
                attribute.Definition.CreateAttribute(clone).LoadValue(attribute.Value);
            }

            return clone;
        }

        public virtual bool Save()
        {
            // A non-editable item reports failure without running any SQL.
            if (!IsEditable)
                return false;

            bool ret;
            if (IsNew)
            {
                ret = this.Insert(DbRelationName);
                // IsNew is cleared only after a successful insert, so a failed insert is tried
                // again as an insert on the next Save.
                if (ret) IsNew = false;
            }
            else if (IsDeleted)
            {
                // IsDeleted is left set after the delete, so a later Save issues the DELETE again.
                ret = this.Delete(DbRelationName);
            }
            else
            {
                ret = this.Update(DbRelationName);
            }

            // Debug-only check that runs after the SQL has already executed. It throws when some
            // attribute type has a public Save method while this entity's Save is still the one
            // declared on DbItem, meaning no subclass overrides it.
            if (GaltenixInfo.DebugBuild() &&
                Attributes.Any(a => a.GetType().GetMethod("Save") != null) &&
                GetType().GetMethod("Save").DeclaringType == typeof(DbItem))
            {
                throw new ApplicationException(string.Format(
                    "Object has attributes with save, but entity {0} does not. Problem? Override save to fix this.",
                    this));
            }

            return ret;
        }

        public DbAttribute GetAttribute(string nameId)
        {
            try
            {
                // A missing key is rethrown with the list of available keys, and the original
                // exception is kept as the inner one.
                return Dbattributes[nameId];
            }
            catch (KeyNotFoundException exc)
            {
                throw new ApplicationException($"Attribute \"{nameId}\" was not found. Unable to get value. Available attributes are: \"{string.Join("\", \"", Dbattributes.Keys.Select(o => o.ToString(CultureInfo.InvariantCulture)).ToArray())}\"", exc);
            }
        }

        public bool HasAttribute(string nameId)
        {
            return Dbattributes.ContainsKey(nameId);
        }

        public object GetValue(string nameId)
        {
            return GetAttribute(nameId).Value;
        }

        /// <summary>
        /// SetValue goes through the attribute's Value setter, while LoadValue below calls the
        /// attribute's LoadValue, the same path that Clone and RETURNING reads use.
        /// </summary>
        public void SetValue(string nameId, object value)
        {
            GetAttribute(nameId).Value = value;
        }

        public void LoadValue(string nameId, object value)
        {
            GetAttribute(nameId).LoadValue(value);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        public abstract bool IsEditable { get; }
        protected abstract string DbRelationName { get; }

        #region private methods

        /// <summary>
        /// Joins one equality per Id-typed value attribute with AND; for example, two ids give "a =
        /// :k1 AND b = :k2". It throws when there is none, so an update or delete never runs
        /// without a filter.
        /// </summary>
        private static string BuildWhereClause(IEnumerable<DbAttribute> attributes, ref ParamDictionary parameters)
        {
            var cmd = new StringBuilder();

            var first = true;
            foreach (var attribute in attributes.Where(a => a.Definition is DbValueAttributeDefinition && (a.Definition).AttributeType.DataType == AttributeDataType.Id))
            {
                if (!first) cmd.Append(" AND ");

                var parameter =
                    ParameterUtils.GetSqlParameter(attribute.Value, (DbValueAttributeDefinition)attribute.Definition);
                cmd.AppendFormat("{0} = :{1}", ((DbValueAttributeDefinition)attribute.Definition).DbAttribName,
                                 parameter.Key);
                parameters.Add(parameter.Key, parameter.Value);

                first = false;
            }

            if (first)
                throw new ApplicationException("No ID attributes found! Unable to du update/delete");

            return cmd.ToString();
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Compiled only in DEBUG; looks up a public property of that name on the runtime type.
            if (GetType().GetProperty(propertyName) == null)
                throw new ArgumentException("Property not found", propertyName);
        }

        /// <summary>
        /// Builds "INSERT INTO rel (cols) VALUES (:keys)" from value attributes that are not
        /// returning and are either writable or read-only with the Id or Created type.
        /// </summary>
        private bool Insert(string dbRelationName)
        {
            var savedAttributes = new List<DbAttribute>();
            var sbAttributesNames = new StringBuilder();
            var sbAttributesValueParams = new StringBuilder();
            var parameters = new ParamDictionary();
            var first = true;
            foreach (var attribute in this.Attributes.Where(attr => attr.Definition is DbValueAttributeDefinition && !attr.Definition.IsReturningAttribute))
            {
                if (!attribute.Definition.IsReadOnly || attribute.Definition.AttributeType.DataType == AttributeDataType.Id
                    ||
                    attribute.Definition.AttributeType.DataType == AttributeDataType.Created)
                {
                    var definition = (DbValueAttributeDefinition)attribute.Definition;

                    // Null values are left out of the column list entirely.
                    if (attribute.Value == null)
                        continue;

                    var parameter = ParameterUtils.GetSqlParameter(attribute.Value, definition);
                    // With ReplaceEmptyWithNull set, a value that ParameterUtils converts to null
                    // is also left out.
                    if (definition.ReplaceEmptyWithNull && parameter.Value == null)
                        continue;

                    if (!first)
                    {
                        sbAttributesNames.Append(", ");
                        sbAttributesValueParams.Append(", ");
                    }
                    else
                        first = false;

                    sbAttributesNames.Append(definition.DbAttribName);
                    sbAttributesValueParams.AppendFormat(":{0}", parameter.Key);

                    parameters.Add(parameter.Key, parameter.Value);
                    savedAttributes.Add(attribute);
                }
            }

            var cmd = string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                dbRelationName, sbAttributesNames, sbAttributesValueParams);

            // Returning columns are excluded from the insert list above but read back from the
            // result.
            var returningAttributes = this.Attributes.Where(a => a.Definition.IsReturningAttribute).ToList();
            if (returningAttributes.Count > 0)
            {
                cmd += string.Format(" RETURNING {0}", string.Join(", ", returningAttributes.Select(_ => _.Definition.ReturningSelectPart)));
            }

            return ExecuteCommand(cmd, Attributes, savedAttributes, parameters, returningAttributes);
        }

        private bool Delete(string dbRelationName)
        {
            var parameters = new ParamDictionary();
            var cmd = "DELETE FROM " + dbRelationName + " WHERE " + BuildWhereClause(Attributes, ref parameters);

            // No attributes are passed, so after a delete nothing is marked saved and nothing is
            // read back.
            return ExecuteCommand(cmd, null, null, parameters, null);
        }

        private bool ExecuteCommand(string cmd, IEnumerable<DbAttribute> attributes, List<DbAttribute> attributesSaved, ParamDictionary parameters, List<DbAttribute> returningAttributes)
        {
            bool success;
            // With returning columns the statement runs as a query and succeeds only if a row
            // comes back.
            if (returningAttributes != null && returningAttributes.Count > 0)
            {
                var result = Executer.ExecuteQuery(cmd, parameters);
                if (!result.Success)
                    return false;

                success = result.Success && !result.EOF;

                if (success)
                {
                    foreach (var resultAttr in returningAttributes)
                    {
                        // Each value is read from the column named by SelectAs, and DBNull becomes
                        // null.
                        object value = result.FieldGetObjectByName(resultAttr.Definition.SelectAs);
                        if (value == DBNull.Value)
                            value = null;

                        // LoadValue is called before the AND, so every attribute still loads even
                        // after an earlier one failed; any failure makes the result false.
                        success = resultAttr.LoadValue(value) && success;
                    }
                }
            }
            else
            {
                success = Executer.ExecuteNonQuery(cmd, parameters);
            }

            // Attributes are marked saved only when the whole statement, including every returning
            // load, succeeded.
            if (success && attributesSaved != null)
                attributesSaved.ForEach(a => a.SetValueIsSaved());

            return success;
        }

        #endregion
    }
}
