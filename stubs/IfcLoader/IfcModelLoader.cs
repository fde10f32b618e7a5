// Part of the stand-in IFC loader (it stands in for the service that fills the IFC model store):
// writes the entities of an IFC file through 008's own writer (IIfcWriter.New<T> of IfcObjectStore,
// then the classes' setters) into the store's tables. An entity's values are its attributes in the
// order of the IFC schema (IFC4X3), inherited first: a public settable property is an attribute, in
// the order 008's classes declare them, or for the classes declared in another order, SchemaOrder's;
// references stay references; inverse lists (IsDefinedBy, ContainedInStructure, ...) are filled
// from the references that point back. No geometry: representations, placements, profiles and
// styles are not loaded. The file's path is kept with the model in ifc_model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Npgsql;

namespace IfcLoader;

public static class IfcModelLoader
{
    private static readonly string[] GeometryClasses =
    {
        "IfcRepresentationItem", "IfcRepresentation", "IfcProductRepresentation", "IfcObjectPlacement", "IfcRepresentationMap",
        "IfcRepresentationContext", "IfcProfileDef", "IfcPresentationStyle", "IfcConnectionGeometry",
    };

    /// <summary>Inverses whose relation points at the same class twice: the attribute they are for.</summary>
    private static readonly Dictionary<string, string> InverseFor = new()
    {
        ["IsDecomposedBy"] = "RelatingObject", ["Decomposes"] = "RelatedObjects", ["IsNestedBy"] = "RelatingObject",
        ["Nests"] = "RelatedObjects", ["IsGroupedBy"] = "RelatingGroup", ["HasAssignments"] = "RelatedObjects",
        ["ReferencedBy"] = "RelatingProduct", ["ConnectedTo"] = "RelatingElement", ["ConnectedFrom"] = "RelatedElement",
        ["InterferesElements"] = "RelatingElement", ["IsInterferedByElements"] = "RelatedElement",
        ["ContainsElements"] = "RelatingStructure", ["ContainedInStructure"] = "RelatedElements",
        ["ReferencesElements"] = "RelatingStructure", ["ReferencedInStructures"] = "RelatedElements",
    };

    /// <summary>
    /// The classes whose own attributes 008 declares in another order than the IFC schema (IFC4X3,
    /// and so than the file): their attributes in the schema's order.
    /// </summary>
    private static readonly Dictionary<string, string[]> SchemaOrder = new()
    {
        ["IfcRoot"] = new[] { "GlobalId", "OwnerHistory", "Name", "Description" },
        ["IfcRelAssigns"] = new[] { "RelatedObjects", "RelatedObjectsType" },
        ["IfcNamedUnit"] = new[] { "Dimensions", "UnitType" },
        ["IfcOwnerHistory"] = new[] { "OwningUser", "OwningApplication", "State", "ChangeAction", "LastModifiedDate", "LastModifyingUser", "LastModifyingApplication", "CreationDate" },
        ["IfcApplication"] = new[] { "ApplicationDeveloper", "Version", "ApplicationFullName", "ApplicationIdentifier" },
        ["IfcSite"] = new[] { "RefLatitude", "RefLongitude", "RefElevation", "LandTitleNumber", "SiteAddress" },
        ["IfcTypeProduct"] = new[] { "RepresentationMaps", "Tag" },
        ["IfcRelSpaceBoundary"] = new[] { "RelatingSpace", "RelatedBuildingElement", "ConnectionGeometry", "PhysicalOrVirtualBoundary", "InternalOrExternalBoundary" },
        ["IfcAlignmentHorizontalSegment"] = new[] { "StartPoint", "StartDirection", "StartRadiusOfCurvature", "EndRadiusOfCurvature", "SegmentLength", "GravityCenterLineHeight", "PredefinedType" },
        ["IfcAppliedValue"] = new[] { "Name", "Description", "AppliedValue", "UnitBasis", "ApplicableDate", "FixedUntilDate", "Category", "Condition", "ArithmeticOperator", "Components" },
        ["IfcAsset"] = new[] { "Identification", "OriginalValue", "CurrentValue", "TotalReplacementCost", "Owner", "User", "ResponsiblePerson", "IncorporationDate", "DepreciatedValue" },
        ["IfcClassificationReference"] = new[] { "ReferencedSource", "Description", "Sort" },
        ["IfcConstraint"] = new[] { "Name", "Description", "ConstraintGrade", "ConstraintSource", "CreatingActor", "CreationTime", "UserDefinedGrade" },
        ["IfcCurrencyRelationship"] = new[] { "RelatingMonetaryUnit", "RelatedMonetaryUnit", "ExchangeRate", "RateDateTime", "RateSource" },
        ["IfcCurveStyleFontAndScaling"] = new[] { "Name", "CurveStyleFont", "CurveFontScaling" },
        ["IfcDerivedUnit"] = new[] { "Elements", "UnitType", "UserDefinedType", "Name" },
        ["IfcDerivedUnitElement"] = new[] { "Unit", "Exponent" },
        ["IfcDocumentInformation"] = new[] { "Identification", "Name", "Description", "Location", "Purpose", "IntendedUse", "Scope", "Revision", "DocumentOwner", "Editors", "CreationTime", "LastRevisionTime", "ElectronicFormat", "ValidFrom", "ValidUntil", "Confidentiality", "Status" },
        ["IfcDocumentInformationRelationship"] = new[] { "RelatingDocument", "RelatedDocuments", "RelationshipType" },
        ["IfcDoorLiningProperties"] = new[] { "LiningDepth", "LiningThickness", "ThresholdDepth", "ThresholdThickness", "TransomThickness", "TransomOffset", "LiningOffset", "ThresholdOffset", "CasingThickness", "CasingDepth", "ShapeAspectStyle", "LiningToPanelOffsetX", "LiningToPanelOffsetY" },
        ["IfcGrid"] = new[] { "UAxes", "VAxes", "WAxes", "PredefinedType" },
        ["IfcGridAxis"] = new[] { "AxisTag", "AxisCurve", "SameSense" },
        ["IfcIndexedColourMap"] = new[] { "MappedTo", "Opacity", "Colours", "ColourIndex" },
        ["IfcInventory"] = new[] { "PredefinedType", "Jurisdiction", "ResponsiblePersons", "LastUpdateDate", "CurrentValue", "OriginalValue" },
        ["IfcLibraryInformation"] = new[] { "Name", "Version", "Publisher", "VersionDate", "Location", "Description" },
        ["IfcMaterialConstituent"] = new[] { "Name", "Description", "Material", "Fraction", "Category" },
        ["IfcMaterialLayer"] = new[] { "Material", "LayerThickness", "IsVentilated", "Name", "Description", "Category", "Priority" },
        ["IfcMaterialLayerSet"] = new[] { "MaterialLayers", "LayerSetName", "Description" },
        ["IfcMaterialLayerSetUsage"] = new[] { "ForLayerSet", "LayerSetDirection", "DirectionSense", "OffsetFromReferenceLine", "ReferenceExtent" },
        ["IfcMaterialProfile"] = new[] { "Name", "Description", "Material", "Profile", "Priority", "Category" },
        ["IfcMaterialProfileSetUsage"] = new[] { "ForProfileSet", "CardinalPoint", "ReferenceExtent" },
        ["IfcMaterialProfileSetUsageTapering"] = new[] { "ForProfileEndSet", "CardinalEndPoint" },
        ["IfcMaterialRelationship"] = new[] { "RelatingMaterial", "RelatedMaterials", "MaterialExpression" },
        ["IfcObjective"] = new[] { "BenchmarkValues", "LogicalAggregator", "ObjectiveQualifier", "UserDefinedQualifier" },
        ["IfcPhysicalComplexQuantity"] = new[] { "HasQuantities", "Discrimination", "Quality", "Usage" },
        ["IfcPostalAddress"] = new[] { "InternalLocation", "AddressLines", "PostalBox", "Town", "Region", "PostalCode", "Country" },
        ["IfcPresentationLayerAssignment"] = new[] { "Name", "Description", "AssignedItems", "Identifier" },
        ["IfcPropertyBoundedValue"] = new[] { "UpperBoundValue", "LowerBoundValue", "Unit", "SetPointValue" },
        ["IfcPropertyDependencyRelationship"] = new[] { "DependingProperty", "DependantProperty", "Expression" },
        ["IfcPropertyTableValue"] = new[] { "DefiningValues", "DefinedValues", "Expression", "DefiningUnit", "DefinedUnit", "CurveInterpolation" },
        ["IfcRecurrencePattern"] = new[] { "RecurrenceType", "DayComponent", "WeekdayComponent", "MonthComponent", "Position", "Interval", "Occurrences", "TimePeriods" },
        ["IfcRelConnectsPathElements"] = new[] { "RelatingPriorities", "RelatedPriorities", "RelatedConnectionType", "RelatingConnectionType" },
        ["IfcRelConnectsStructuralMember"] = new[] { "RelatingStructuralMember", "RelatedStructuralConnection", "AppliedCondition", "AdditionalConditions", "SupportedLength", "ConditionCoordinateSystem" },
        ["IfcRelConnectsWithRealizingElements"] = new[] { "RealizingElements", "ConnectionType" },
        ["IfcRelInterferesElements"] = new[] { "RelatingElement", "RelatedElement", "InterferenceGeometry", "InterferenceType", "ImpliedOrder", "InterferenceSpace" },
        ["IfcRelSequence"] = new[] { "RelatingProcess", "RelatedProcess", "TimeLag", "SequenceType", "UserDefinedSequenceType" },
        ["IfcShapeAspect"] = new[] { "ShapeRepresentations", "Name", "Description", "ProductDefinitional", "PartOfProductDefinitionShape" },
        ["IfcSimplePropertyTemplate"] = new[] { "TemplateType", "PrimaryMeasureType", "SecondaryMeasureType", "Enumerators", "PrimaryUnit", "SecondaryUnit", "Expression", "AccessState" },
        ["IfcStructuralActivity"] = new[] { "AppliedLoad", "GlobalOrLocal" },
        ["IfcStructuralResultGroup"] = new[] { "TheoryType", "ResultForLoadGroup", "IsLinear" },
        ["IfcSurfaceReinforcementArea"] = new[] { "SurfaceReinforcement1", "SurfaceReinforcement2", "ShearReinforcement" },
        ["IfcSurfaceStyleShading"] = new[] { "SurfaceColour", "Transparency" },
        ["IfcTableRow"] = new[] { "RowCells", "IsHeading" },
        ["IfcTask"] = new[] { "Status", "WorkMethod", "IsMilestone", "Priority", "TaskTime", "PredefinedType" },
        ["IfcTelecomAddress"] = new[] { "TelephoneNumbers", "FacsimileNumbers", "PagerNumber", "ElectronicMailAddresses", "WWWHomePageURL", "MessagingIDs" },
        ["IfcTextStyleFontModel"] = new[] { "FontFamily", "FontStyle", "FontVariant", "FontWeight", "FontSize" },
        ["IfcWindowLiningProperties"] = new[] { "LiningDepth", "LiningThickness", "TransomThickness", "MullionThickness", "FirstTransomOffset", "SecondTransomOffset", "FirstMullionOffset", "SecondMullionOffset", "ShapeAspectStyle", "LiningOffset", "LiningToPanelOffsetX", "LiningToPanelOffsetY" },
        ["IfcWorkCalendar"] = new[] { "WorkingTimes", "ExceptionTimes", "PredefinedType" },
        ["IfcWorkControl"] = new[] { "CreationDate", "Creators", "Purpose", "Duration", "TotalFloat", "StartTime", "FinishTime" },
        ["IfcWorkTime"] = new[] { "RecurrencePattern", "StartDate", "FinishDate" },
    };

    private static readonly Assembly Schema = typeof(IfcRoot).Assembly;

    /// <summary>
    /// Replaces the model kept in the database with the file's entities; returns how many were loaded.
    /// </summary>
    public static int Load(string path, string connectionString, string modelName)
    {
        var entities = StepReader.Read(File.ReadAllText(path));
        using (var connection = new NpgsqlConnection(connectionString))
        {
            connection.Open();
            using var command = new NpgsqlCommand(
                "DELETE FROM ifc_instance; DELETE FROM ifc_aggregate; DELETE FROM ifc_model; INSERT INTO ifc_model (name, source_file) VALUES (@name, @file)", connection);
            command.Parameters.AddWithValue("name", modelName);
            command.Parameters.AddWithValue("file", Path.GetFullPath(path));
            command.ExecuteNonQuery();
        }

        var store = new IfcObjectStore(connectionString);
        var columns = new Columns(connectionString);
        var geometry = GeometryClasses.Select(name => Schema.GetType("Ifc.Base.IfcClasses." + name)).Where(t => t != null).ToList();
        var newInstance = typeof(IIfcWriter).GetMethod(nameof(IIfcWriter.New), Type.EmptyTypes);
        var instances = new Dictionary<long, Instance>();
        foreach (var entity in entities)
        {
            var type = ClassOf(entity.Type);
            if (type != null && !type.IsAbstract && typeof(Instance).IsAssignableFrom(type) && !geometry.Any(g => g.IsAssignableFrom(type)))
            {
                var instance = (Instance) newInstance.MakeGenericMethod(type).Invoke(store, null);
                instance.Load(columns.EmptyRow(instance));
                instances[entity.Id] = instance;
            }
        }

        var inverses = new Dictionary<(Instance Target, PropertyInfo Inverse), IList>();
        foreach (var entity in entities.Where(e => instances.ContainsKey(e.Id)))
        {
            var instance = instances[entity.Id];
            var attributes = Attributes(instance.GetType());
            for (var i = 0; i < attributes.Count && i < entity.Values.Count; i++)
            {
                var attribute = attributes[i];
                if (entity.Values[i] == null || !columns.Has(instance.ClassName, attribute.Name))
                    continue;
                var value = Convert(entity.Values[i], attribute.PropertyType, instances, columns.IsText(instance.ClassName, attribute.Name));
                if (value == null)
                    continue;
                attribute.SetValue(instance, value);
                foreach (var target in value is IEnumerable list and not string ? list.OfType<Instance>() : new[] { value as Instance })
                {
                    foreach (var inverse in target == null ? Enumerable.Empty<PropertyInfo>() : InversesOf(target.GetType(), instance.GetType(), attribute))
                    {
                        if (!columns.Has(target.ClassName, inverse.Name))
                            continue;
                        if (!inverses.TryGetValue((target, inverse), out var members))
                            inverses[(target, inverse)] = members = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(inverse.PropertyType.GetGenericArguments()));
                        members.Add(instance);
                    }
                }
            }
        }

        foreach (var ((target, inverse), members) in inverses)
        {
            var memberType = inverse.PropertyType.GetGenericArguments()[0];
            var aggregate = Activator.CreateInstance(inverse.PropertyType, members);
            typeof(IfcObjectStore).GetMethod(nameof(IfcObjectStore.SetAggregateAttribute)).MakeGenericMethod(memberType)
                .Invoke(store, new[] { target, inverse.Name, aggregate });
        }

        return instances.Count;
    }

    /// <summary>The attributes of the class: its public settable properties, inherited first, in declaration (or <see cref="SchemaOrder"/>) order.</summary>
    public static List<PropertyInfo> Attributes(Type type)
    {
        var chain = new List<Type>();
        for (var t = type; t != null && t != typeof(Instance); t = t.BaseType)
            chain.Insert(0, t);
        return chain.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(p => p.SetMethod?.IsPublic == true && p.GetIndexParameters().Length == 0)
                .OrderBy(p => SchemaOrder.TryGetValue(t.Name, out var order) ? Array.IndexOf(order, p.Name) : 0))
            .ToList();
    }

    /// <summary>
    /// The inverse lists of the target's class that an attribute of an entity's class fills: a read-only
    /// Aggregate of a relation class the entity is, whose one attribute able to point at the target is
    /// this one (or the one <see cref="InverseFor"/> names).
    /// </summary>
    private static List<PropertyInfo> InversesOf(Type targetType, Type entityType, PropertyInfo attribute)
    {
        if (!InverseCache.TryGetValue((targetType, entityType, attribute), out var inverses))
            InverseCache[(targetType, entityType, attribute)] = inverses = FindInverses(targetType, entityType, attribute).ToList();
        return inverses;
    }

    private static readonly Dictionary<(Type, Type, PropertyInfo), List<PropertyInfo>> InverseCache = new();

    private static IEnumerable<PropertyInfo> FindInverses(Type targetType, Type entityType, PropertyInfo attribute)
    {
        foreach (var inverse in targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (inverse.CanWrite || !inverse.PropertyType.IsGenericType || inverse.PropertyType.GetGenericTypeDefinition() != typeof(Aggregate<>))
                continue;
            var relation = inverse.PropertyType.GetGenericArguments()[0];
            if (!relation.IsAssignableFrom(entityType))
                continue;
            var candidates = Attributes(relation).Where(a => Accepts(a.PropertyType, targetType)).Select(a => a.Name).ToList();
            var name = InverseFor.TryGetValue(inverse.Name, out var named) ? named : candidates.Count == 1 ? candidates[0] : null;
            if (name == attribute.Name && candidates.Contains(name))
                yield return inverse;
        }
    }

    private static bool Accepts(Type attributeType, Type targetType) =>
        (attributeType.IsGenericType && attributeType.GetGenericTypeDefinition() == typeof(Aggregate<>) ? attributeType.GetGenericArguments()[0] : attributeType)
        .IsAssignableFrom(targetType);

    /// <summary>The value as the property takes it; null when it cannot be kept (then the attribute is left empty).</summary>
    private static object Convert(object value, Type type, Dictionary<long, Instance> instances, bool text)
    {
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Aggregate<>))
        {
            if (value is not List<object> list)
                return null;
            var memberType = type.GetGenericArguments()[0];
            var members = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(memberType));
            foreach (var item in list)
            {
                // A reference to an entity not loaded is left out; the store's lists hold instances and numbers only.
                var member = Convert(item, memberType, instances, false);
                if (member == null && item is StepRef)
                    continue;
                if (member is not Instance && !IsNumber(member is IValueStruct valueStruct ? valueStruct.GetRawValue() : member))
                    return null;
                members.Add(member);
            }

            return Activator.CreateInstance(type, members);
        }

        switch (value)
        {
            case StepRef reference:
                return instances.TryGetValue(reference.Id, out var instance) && type.IsInstanceOfType(instance) ? instance : null;
            case List<object>:
                return null;
            case StepTyped typed when type == typeof(object):
                return Raw(typed.Value, text);
            case StepTyped typed:
                var valueType = ClassOf(typed.Type);
                var converted = valueType == null ? null : Convert(typed.Value, valueType, instances, text);
                return converted != null && type.IsInstanceOfType(converted) ? converted : null;
        }

        var plain = Nullable.GetUnderlyingType(type) ?? type;
        if (type == typeof(object))
            return Raw(value, text);
        if (plain.IsEnum)
            return value is StepEnum e && Enum.TryParse(plain, e.Name, true, out var member) ? member : null;
        var raw = Raw(value, false);
        if (raw == null || plain.IsInterface || typeof(Instance).IsAssignableFrom(plain))
            return null;
        if (plain == typeof(string) || plain.IsPrimitive)
            return ChangeType(raw, plain);

        // A defined type (IfcLabel, IfcLengthMeasure, ...): made from its .NET value by its implicit operator.
        var operators = plain.GetMethods(BindingFlags.Public | BindingFlags.Static)
            .Where(m => m.Name == "op_Implicit" && m.ReturnType == plain && m.GetParameters().Length == 1);
        foreach (var op in operators)
        {
            var parameter = op.GetParameters()[0].ParameterType;
            var argument = ChangeType(raw, Nullable.GetUnderlyingType(parameter) ?? parameter);
            if (argument != null)
                return op.Invoke(null, new[] { argument });
        }

        return null;
    }

    private static readonly Dictionary<string, Type> Classes = new(StringComparer.OrdinalIgnoreCase);

    private static Type ClassOf(string name)
    {
        if (!Classes.TryGetValue(name, out var type))
            Classes[name] = type = Schema.GetType("Ifc.Base.IfcClasses." + name, false, true);
        return type;
    }

    private static bool IsNumber(object value) => value is double or float or long or int or short;

    /// <summary>The .NET value of a STEP value: .T./.F. are booleans (.U. none), other enumerations their name.</summary>
    private static object Raw(object value, bool text)
    {
        var raw = value switch
        {
            StepTyped typed => Raw(typed.Value, false),
            StepEnum { Name: "T" } => true,
            StepEnum { Name: "F" } => false,
            StepEnum { Name: "U" } => null,
            StepEnum e => e.Name,
            StepRef or List<object> => null,
            _ => value,
        };
        return text && raw != null ? System.Convert.ToString(raw, CultureInfo.InvariantCulture) : raw;
    }

    private static object ChangeType(object raw, Type type)
    {
        try
        {
            if (type == typeof(string) && raw is not string)
                return null;
            return type == typeof(object) ? raw : System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }
        catch (Exception exception) when (exception is InvalidCastException or FormatException or OverflowException)
        {
            return null;
        }
    }

    /// <summary>The columns (and whether text) of each class's table: an attribute without a column is not kept.</summary>
    private sealed class Columns
    {
        private readonly Dictionary<string, string> types = new();

        public Columns(string connectionString)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(
                "SELECT table_name, column_name, data_type FROM information_schema.columns WHERE table_name LIKE 'ifc\\_%'", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
                types[reader.GetString(0) + "." + reader.GetString(1)] = reader.GetString(2);
        }

        /// <summary>
        /// The row of an instance just added (all its attributes empty), so that setting its
        /// attributes does not read it back from the database first.
        /// </summary>
        public DataRow EmptyRow(Instance instance)
        {
            var prefix = IfcDatabaseCommand.TableName(instance.ClassName) + ".";
            var table = new DataTable();
            foreach (var column in types.Keys.Where(key => key.StartsWith(prefix, StringComparison.Ordinal)))
                table.Columns.Add(column.Substring(prefix.Length), typeof(object));
            var row = table.NewRow();
            row["instanceid"] = instance.InstanceId;
            row["type"] = instance.ClassName;
            table.Rows.Add(row);
            return row;
        }

        public bool Has(string className, string attribute) => types.ContainsKey(Key(className, attribute));

        public bool IsText(string className, string attribute) => types.TryGetValue(Key(className, attribute), out var type) && type == "text";

        private static string Key(string className, string attribute) => IfcDatabaseCommand.TableName(className) + "." + attribute.ToLowerInvariant();
    }
}
