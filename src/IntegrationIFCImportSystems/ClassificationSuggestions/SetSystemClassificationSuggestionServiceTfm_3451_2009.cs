/*
 * Maps an IFC type and/or instance to a system classification code in
 * res.SystemClassificationSuggestion, using a different set of codes and more branches. Branches
 * run in a fixed order and each match returns, so the first match decides, and an element that
 * matches nothing leaves res unchanged. Where a property decides the code, the inherited
 * GetTypeOrInstanceBasedOnConfig uses the configuration to choose whether the type or the instance
 * is read. Walls combine two flags, furniture is split by keywords in its name and by the property
 * sets it carries, and coverings and roofs are handled last.
 */
namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    using global::Ifc.Base.IfcClasses;
    using global::Ifc.Base.IfcClasses.GenericEntityModel;
    using Integration.Ifc;
    using Integration.IFCImport.Systems.ImportConfiguration;
    using Integration.IFCImport.Systems.Model;

    /// <inheritdoc />
    internal class SetSystemClassificationSuggestionServiceTfm_3451_2009 : ClassificationSuggestionServiceCommon, ISetSystemClassificationSuggestionService
    {
        /// <inheritdoc />
        public void SetSystemClassificationSuggestion(
            ClassificationSuggestion res,
            IfcTypeObject ifcType,
            IfcObject ifcInstance,
            TdbImportComponentConfiguration importConfiguration,
            SystemAndComponentBuilder logger)
        {
            // Lamp and light fixture types are checked only on the type object and share one code.
            if (ifcType is IfcLampType)
            {
                res.SystemClassificationSuggestion = "442";
                return;
            }

            if (ifcType is IfcLightFixtureType)
            {
                res.SystemClassificationSuggestion = "442";
                return;
            }

            // Beams and columns need no property and get fixed codes from either the instance or
            // the type.
            if (ifcInstance is IfcBeam || ifcType is IfcBeamType)
            {
                res.SystemClassificationSuggestion = "223";
                return;
            }

            if (ifcType is IfcColumnType || ifcInstance is IfcColumn)
            {
                res.SystemClassificationSuggestion = "222";
                return;
            }

            if (ifcInstance is IfcCurtainWall)
            {
                // The null type means IsExternal is read from the instance alone. True gives
                // "233", anything else "243".
                var type = GetTypeOrInstanceBasedOnConfig(null, ifcInstance, "Pset_CurtainWallCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_CurtainWallCommon.IsExternal"))
                {
                    res.SystemClassificationSuggestion = "233";
                    return;
                }

                res.SystemClassificationSuggestion = "243";
                return;
            }

            if (ifcInstance is IfcDoor || ifcType is IfcDoorType)
            {
                // An upper-cased name containing "YTTER" counts as external even when IsExternal
                // is false, giving "234" instead of "244".
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "Pset_DoorCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_DoorCommon.IsExternal") || (type.Name != null && type.Name.ToString().ToUpper().Contains("YTTER")))
                {
                    res.SystemClassificationSuggestion = "234";
                    return;
                }

                res.SystemClassificationSuggestion = "244";
                return;
            }

            if (ifcInstance is IfcSlab || ifcType is IfcSlabType)
            {
                // Comparing the chosen object by reference with the instance decides whose
                // PredefinedType is read. LANDING gets "281", the same code stairs get when not
                // external. PAVING, null and any unlisted value leave the suggestion unset.
                IfcSlabTypeEnum? slabType = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "PredefinedType", importConfiguration, logger) == ifcInstance
                    ? ((IfcSlab)ifcInstance).PredefinedType
                    : ((IfcSlabType)ifcType).PredefinedType;

                if (slabType != null)
                {
                    switch (slabType)
                    {
                        case IfcSlabTypeEnum.FLOOR:
                            res.SystemClassificationSuggestion = "251";
                            break;

                        case IfcSlabTypeEnum.ROOF:
                            res.SystemClassificationSuggestion = "261";
                            break;

                        case IfcSlabTypeEnum.LANDING:
                            res.SystemClassificationSuggestion = "281";
                            break;

                        case IfcSlabTypeEnum.BASESLAB:
                            res.SystemClassificationSuggestion = "252";
                            break;

                        case IfcSlabTypeEnum.PAVING:
                            break;
                    }
                }

                return;
            }

            if (ifcInstance is IfcWall || ifcType is IfcWallType || ifcInstance is IfcWallStandardCase)
            {
                // Both flags are read from one chosen object and form a two-by-two table: external
                // and load-bearing gives "231", external only gives "232", internal and
                // load-bearing gives "241", and neither gives "242".
                var chosenProperties = new[] { "Pset_WallCommon.IsExternal", "Pset_WallCommon.LoadBearing" };
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, chosenProperties, importConfiguration, logger);

                if (type.GetExPropertyBoolValue(chosenProperties[0]))
                {
                    res.SystemClassificationSuggestion = type.GetExPropertyBoolValue(chosenProperties[1]) ? "231" : "232";
                    return;
                }

                res.SystemClassificationSuggestion = type.GetExPropertyBoolValue(chosenProperties[1]) ? "241" : "242";
                return;
            }

            if (ifcInstance is IfcWindow || ifcType is IfcWindowType)
            {
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "Pset_WindowCommon.IsExternal", importConfiguration, logger);
                // Windows reuse the door codes: "234" when external, "244" otherwise.
                res.SystemClassificationSuggestion = type.GetExPropertyBoolValue("Pset_WindowCommon.IsExternal") ? "234" : "244";
                return;
            }

            if (ifcInstance is IfcStair)
            {
                // Stairs match only on the instance and read IsExternal from it alone.
                var type = GetTypeOrInstanceBasedOnConfig(null, ifcInstance, "Pset_StairCommon.IsExternal", importConfiguration, logger);
                res.SystemClassificationSuggestion = type.GetExPropertyBoolValue("Pset_StairCommon.IsExternal") ? "282" : "281";
                return;
            }

            // Footings are recognised only by their instance and get a fixed code.
            if (ifcInstance is IfcFooting)
            {
                res.SystemClassificationSuggestion = "216";
                return;
            }

            if (ifcType is IfcFurnitureType || ifcType is IfcFurnishingElementType || ifcInstance is IfcFurnishingElement)
            {
                // The name of the chosen object is lower-cased once, so every keyword test below
                // ignores case.
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "Name", importConfiguration, logger);
                var typeName = type.Name.ToString().ToLower();

                // The else-if chain stops at the first hit, so order matters. For example, a name
                // such as "kitchen oven" contains "oven" and gets "272", not "273".
                if (typeName.Contains("fire") || typeName.Contains("oven"))
                {
                    res.SystemClassificationSuggestion = "272";
                }
                else if (typeName.Contains("kitchen"))
                {
                    res.SystemClassificationSuggestion = "273";
                }
                else if (typeName.Contains("bath") || typeName.Contains("bathroom") ||
                         typeName.Contains("toilet") || typeName.Contains("wc") ||
                         typeName.Contains("hcwc") || typeName.Contains("shower") ||
                         typeName.Contains("toalett") || typeName.Contains("dusj") || typeName.Contains("baderom"))
                {
                    res.SystemClassificationSuggestion = "274";
                }
                else if (type.HasPropertySet("Pset_FurnitureTypeFileCabinet"))
                {
                    res.SystemClassificationSuggestion = "275";
                }
                else if (type.HasPropertySet("Pset_FurnitureTypeChair") ||
                         type.HasPropertySet("Pset_FurnitureTypeDesk") ||
                         type.HasPropertySet("Pset_FurnitureTypeTable"))
                {
                    res.SystemClassificationSuggestion = "276";
                }
                else if (typeName.Contains("sign") || typeName.Contains("skilt"))
                {
                    res.SystemClassificationSuggestion = "277";
                }
                else
                {
                    res.SystemClassificationSuggestion = "279";
                }

                return;
            }

            // Sanitary terminals are recognised only by their type object.
            if (ifcType is IfcSanitaryTerminalType)
            {
                res.SystemClassificationSuggestion = "310";
                return;
            }

            if (ifcType is IfcTransportElementType transportElementType)
            {
                // Elevator, escalator and moving walkway each get their own code here. Hauling,
                // lifting, user-defined and undefined kinds leave the suggestion unset, yet any
                // transport type still ends the checks.
                switch (transportElementType.PredefinedType)
                {
                    case IfcTransportElementTypeEnum.ELEVATOR:
                        res.SystemClassificationSuggestion = "621";
                        break;

                    case IfcTransportElementTypeEnum.ESCALATOR:
                        res.SystemClassificationSuggestion = "622";
                        break;

                    case IfcTransportElementTypeEnum.MOVINGWALKWAY:
                        res.SystemClassificationSuggestion = "623";
                        break;

                    case IfcTransportElementTypeEnum.HAULINGGEAR:
                    case IfcTransportElementTypeEnum.LIFTINGGEAR:
                    case IfcTransportElementTypeEnum.USERDEFINED:
                    case IfcTransportElementTypeEnum.NOTDEFINED:
                        break;
                }

                return;
            }

            if (ifcInstance is IfcCovering || ifcType is IfcCoveringType)
            {
                // The same reference test used for slabs picks the instance's or the type's
                // PredefinedType. Only CEILING ("257") and FLOORING ("255") set a code; every
                // other value, or null, leaves it unset.
                IfcCoveringTypeEnum? coveringType = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "PredefinedType", importConfiguration, logger) == ifcInstance
                    ? ((IfcCovering)ifcInstance).PredefinedType
                    : ((IfcCoveringType)ifcType).PredefinedType;

                if (coveringType != null)
                {
                    switch (coveringType)
                    {
                        case IfcCoveringTypeEnum.CEILING:
                            res.SystemClassificationSuggestion = "257";
                            break;

                        case IfcCoveringTypeEnum.FLOORING:
                            res.SystemClassificationSuggestion = "255";
                            break;
                    }
                }

                return;
            }

            // A roof instance gets "261", the same code as a ROOF slab. Being the last branch, it
            // needs no return.
            if (ifcInstance is IfcRoof)
            {
                res.SystemClassificationSuggestion = "261";
            }
        }
    }
}
