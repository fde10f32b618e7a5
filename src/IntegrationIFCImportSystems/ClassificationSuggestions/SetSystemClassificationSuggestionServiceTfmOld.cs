/*
 * Maps an IFC element, given as its type object, its instance or both, to a system classification
 * code string and stores it in res.SystemClassificationSuggestion. The checks run in a fixed
 * order, and the first branch whose type test matches decides the outcome and returns, so an
 * element that matches nothing leaves res unchanged. Some branches set a fixed code. Others call
 * the inherited GetTypeOrInstanceBasedOnConfig, which uses the import configuration and builder to
 * pick whether the type or the instance supplies a property, and then choose between codes by that
 * property.
 */
namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    using System.Collections.Generic;
    using global::Ifc.Base.IfcClasses;
    using global::Ifc.Base.IfcClasses.GenericEntityModel;
    using Integration.Ifc;
    using Integration.IFCImport.Systems.ImportConfiguration;
    using Integration.IFCImport.Systems.Model;

    /// <inheritdoc />
    internal class SetSystemClassificationSuggestionServiceTfmOld : ClassificationSuggestionServiceCommon, ISetSystemClassificationSuggestionService
    {
        /// <inheritdoc />
        public void SetSystemClassificationSuggestion(
            ClassificationSuggestion res,
            IfcTypeObject ifcType,
            IfcObject ifcInstance,
            TdbImportComponentConfiguration importConfiguration,
            SystemAndComponentBuilder logger)
        {
            // Lamp and light fixture types are tested first and share one code. Only the type
            // object is checked, so an instance without a type never reaches these branches.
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

            // Beams and columns match on either the instance or the type, and get a fixed code
            // with no property lookup.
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
                // Passing null as the type leaves only the instance to read IsExternal from. True
                // gives "232", anything else "292".
                var type = GetTypeOrInstanceBasedOnConfig(null, ifcInstance, "Pset_CurtainWallCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_CurtainWallCommon.IsExternal"))
                {
                    res.SystemClassificationSuggestion = "232";
                    return;
                }

                res.SystemClassificationSuggestion = "292";
                return;
            }

            // Any plate type ends the checks here. Only CURTAIN_PANEL sets a code, so every other
            // plate type returns with no suggestion, even if a later branch would have matched its
            // instance.
            if (ifcType is IfcPlateType plateType)
            {
                if (plateType.PredefinedType == IfcPlateTypeEnum.CURTAIN_PANEL)
                {
                    res.SystemClassificationSuggestion = "233";
                }
                return;
            }

            if (ifcInstance is IfcDoor || ifcType is IfcDoorType)
            {
                // Both door properties are resolved in one call, so the same chosen object answers
                // FireRating and IsExternal.
                List<string> chosenProperties = new List<string>
                {
                    "Pset_DoorCommon.FireRating",
                    "Pset_DoorCommon.IsExternal"
                };
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, chosenProperties, importConfiguration, logger);

                // A non-empty FireRating is tested before IsExternal. For example, a door with a
                // fire rating and IsExternal true still gets "294".
                if (!string.IsNullOrEmpty(type.GetExPropertyStringValue(chosenProperties[0])))
                {
                    res.SystemClassificationSuggestion = "294"; // Branndør
                    return;
                }

                // The name is upper-cased before Contains, so names containing "ytter" or "Ytter"
                // also count as external.
                if (type.GetExPropertyBoolValue(chosenProperties[1]) || (type.Name != null && type.Name.ToString().ToUpper().Contains("YTTER")))
                {
                    res.SystemClassificationSuggestion = "235"; // Utvendig dør
                    return;
                }

                res.SystemClassificationSuggestion = "294";
                return;
            }

            if (ifcInstance is IfcSlab || ifcType is IfcSlabType)
            {
                // The object chosen by the configuration is compared by reference with the
                // instance. If the instance was picked, its PredefinedType is read; otherwise the
                // type's is.
                IfcSlabTypeEnum? slabType = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "PredefinedType", importConfiguration, logger) == ifcInstance
                    ? ((IfcSlab)ifcInstance).PredefinedType
                    : ((IfcSlabType)ifcType).PredefinedType;

                // A null predefined type, LANDING and PAVING all leave the suggestion unset, and
                // the branch returns in every case.
                if (slabType != null)
                {
                    switch (slabType)
                    {
                        case IfcSlabTypeEnum.BASESLAB:
                            res.SystemClassificationSuggestion = "213";
                            break;

                        case IfcSlabTypeEnum.FLOOR:
                        case IfcSlabTypeEnum.ROOF:
                            res.SystemClassificationSuggestion = "225";
                            break;

                        case IfcSlabTypeEnum.LANDING:
                        case IfcSlabTypeEnum.PAVING:
                            break;
                    }
                }

                return;
            }

            // IfcWallStandardCase is listed alongside IfcWall. The external flag picks "232" over
            // "292".
            if (ifcInstance is IfcWall || ifcType is IfcWallType || ifcInstance is IfcWallStandardCase)
            {
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "Pset_WallCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_WallCommon.IsExternal"))
                {
                    res.SystemClassificationSuggestion = "232";
                    return;
                }

                res.SystemClassificationSuggestion = "292";
                return;
            }

            if (ifcInstance is IfcWindow || ifcType is IfcWindowType)
            {
                var type = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "Pset_WindowCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_WindowCommon.IsExternal"))
                {
                    res.SystemClassificationSuggestion = "233";
                    return;
                }

                res.SystemClassificationSuggestion = "293";
                return;
            }

            // Stairs are recognised only by their instance and, like curtain walls, read
            // IsExternal from the instance alone.
            if (ifcInstance is IfcStair)
            {
                var type = GetTypeOrInstanceBasedOnConfig(null, ifcInstance, "Pset_StairCommon.IsExternal", importConfiguration, logger);

                if (type.GetExPropertyBoolValue("Pset_StairCommon.IsExternal"))
                {
                    res.SystemClassificationSuggestion = "237";
                    return;
                }

                res.SystemClassificationSuggestion = "297";
                return;
            }

            if (ifcInstance is IfcFooting)
            {
                res.SystemClassificationSuggestion = "214";
                return;
            }

            // Furniture matches on two type classes or on the furnishing instance, and gets one
            // code regardless of its properties.
            if (ifcType is IfcFurnitureType || ifcType is IfcFurnishingElementType || ifcInstance is IfcFurnishingElement)
            {
                res.SystemClassificationSuggestion = "286";
                return;
            }

            if (ifcType is IfcSanitaryTerminalType)
            {
                res.SystemClassificationSuggestion = "318";
                return;
            }

            // ESCALATOR and MOVINGWALKWAY share "633". The other listed transport kinds leave the
            // suggestion unset, and any transport type ends the checks.
            if (ifcType is IfcTransportElementType ifcTransportElementType)
            {
                switch (ifcTransportElementType.PredefinedType)
                {
                    case IfcTransportElementTypeEnum.ELEVATOR:
                        res.SystemClassificationSuggestion = "621";
                        break;

                    case IfcTransportElementTypeEnum.ESCALATOR:
                        res.SystemClassificationSuggestion = "633";
                        break;

                    case IfcTransportElementTypeEnum.MOVINGWALKWAY:
                        res.SystemClassificationSuggestion = "633";
                        break;

                    case IfcTransportElementTypeEnum.HAULINGGEAR:
                    case IfcTransportElementTypeEnum.LIFTINGGEAR:
                    case IfcTransportElementTypeEnum.USERDEFINED:
                    case IfcTransportElementTypeEnum.NOTDEFINED:
                        break;
                }

                return;
            }
        }
    }
}
