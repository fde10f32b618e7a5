/*
 * Suggests candidate classification codes for an imported IFC component by testing its type object
 * and, where needed, its occurrence against a fixed sequence of rules. A single method runs a
 * chain of switch statements and "is" tests. The electrical types come first, then duct, pipe and
 * air-terminal types. After those come building elements matched by occurrence or type, then
 * further plumbing and HVAC types, and finally transport element types. The first rule that
 * returns ends the search; a rule that breaks lets control drop to the later checks, and the
 * method returns null when nothing matches. For doors, slabs and coverings an inherited helper
 * returns either the type or the occurrence, based on the import configuration, and its result
 * decides which object's values are read.
 */
using System.Collections.Generic;
using Domain.Services;
using Ifc.Base.IfcClasses;
using Integration.Ifc;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using Infrastructure;

namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
  /// <summary>
  /// Implements the component suggestion interface; the helper that chooses between type and
  /// occurrence comes from the shared base class.
  /// </summary>
  internal class ComponentClassificationSuggestionServiceTfm : ClassificationSuggestionServiceCommon, IComponentClassificationSuggestionService
  {
    /// <summary>
    /// Returns a suggestion carrying one or more codes, or null. Rules are tried top to bottom and
    /// the first return wins, so moving a block changes the result for any element that satisfies
    /// more than one rule. A null ifcType matches no type pattern and no "is" test, so such an
    /// element can only be classified by the occurrence checks further down. The logger argument is
    /// only passed on to the helper.
    /// </summary>
    public ClassificationSuggestion GetClassificationSuggestion(IfcTypeObject ifcType, IfcObject ifcInstance, TdbImportComponentConfiguration importConfiguration,
                                                                SystemAndComponentBuilder logger)
    {
      // Electrical types. Each type pattern takes the first case whose class fits; a case that
      // ends in break leaves this switch with no result, and control continues to the later
      // switches.
      switch (ifcType)
      {
        case IfcAlarmType alarmType:

          // Name tests upper-case the name text and look for a substring. The "MANUELL" test runs
          // first, so a name containing both "MANUELL" and "RØYK" yields only "XS".
          if (alarmType.Name.ToString().ToUpper().Contains("MANUELL"))
            return new ClassificationSuggestion("XS");

          if (alarmType.Name.ToString().ToUpper().Contains("RØYK") || alarmType.Name.ToString().ToUpper().Contains("GASS"))
            return new ClassificationSuggestion("RY");

          // An alarm type whose name holds none of the keywords gets all five alarm codes as
          // candidates.
          return new ClassificationSuggestion("RY", "XS", "RZ", "RB", "XH");

        case IfcCableCarrierFittingType cableCarrierFittingType:
          // Fittings get all three carrier codes, the same three that the segment kinds below map
          // to one at a time.
          return new ClassificationSuggestion("CR", "KK", "KR");
        case IfcCableCarrierSegmentType cableCarrierSegmentType:

          // Only trunking, conduit and wireway segments map to a single code. Ladder, tray,
          // user-defined and undefined segments break out with no suggestion from this switch.
          switch (cableCarrierSegmentType.PredefinedType)
          {
            case IfcCableCarrierSegmentTypeEnum.CABLELADDERSEGMENT:
            case IfcCableCarrierSegmentTypeEnum.CABLETRAYSEGMENT:
            case IfcCableCarrierSegmentTypeEnum.USERDEFINED:
            case IfcCableCarrierSegmentTypeEnum.NOTDEFINED:
              break;
            case IfcCableCarrierSegmentTypeEnum.CABLETRUNKING:
              return new ClassificationSuggestion("CR");
            case IfcCableCarrierSegmentTypeEnum.CONDUITSEGMENT:
              return new ClassificationSuggestion("KK");
            case IfcCableCarrierSegmentTypeEnum.WIREWAYSEGMENT:
              return new ClassificationSuggestion("KR");
          }
          break;
        case IfcCableSegmentType cableSegmentType:
          return new ClassificationSuggestion("KV", "KW", "KX");
        case IfcCommunicationsApplianceType communicationsApplianceType:
          // Only alarm panels ("OD") and speakerphones ("UJ") have codes here; every other listed
          // communications kind breaks out to the later checks.
          switch (communicationsApplianceType.PredefinedType)
          {
            case IfcCommunicationsApplianceTypeEnum.NOTDEFINED:
            case IfcCommunicationsApplianceTypeEnum.ANTENNA:
            case IfcCommunicationsApplianceTypeEnum.INTERCOM:
            case IfcCommunicationsApplianceTypeEnum.PABX:
            case IfcCommunicationsApplianceTypeEnum.TELECOMPHONE:
            case IfcCommunicationsApplianceTypeEnum.RADIOCONTROLLER:
            case IfcCommunicationsApplianceTypeEnum.TELEPHONY:
            case IfcCommunicationsApplianceTypeEnum.REPEATER:
            case IfcCommunicationsApplianceTypeEnum.MOBILENETWORKDEVICE:
            case IfcCommunicationsApplianceTypeEnum.ACCESSPOINT:
            case IfcCommunicationsApplianceTypeEnum.BALUN:
            case IfcCommunicationsApplianceTypeEnum.CABLEMODEM:
            case IfcCommunicationsApplianceTypeEnum.GATEWAY:
            case IfcCommunicationsApplianceTypeEnum.HUB:
            case IfcCommunicationsApplianceTypeEnum.USERDEFINED:
              break;
            case IfcCommunicationsApplianceTypeEnum.ALARMPANEL:
              return new ClassificationSuggestion("OD");
            case IfcCommunicationsApplianceTypeEnum.SPEAKERPHONE:
              return new ClassificationSuggestion("UJ");
          }
          break;
        case IfcAudioVisualApplianceType audioVisualApplianceType:
          // Mixer is the only audio-visual kind with a code; the other listed kinds break out.
          switch (audioVisualApplianceType.PredefinedType)
          {
            case IfcAudioVisualApplianceTypeEnum.AMPLIFIER:
            case IfcAudioVisualApplianceTypeEnum.CAMERA:
            case IfcAudioVisualApplianceTypeEnum.DISPLAY:
            case IfcAudioVisualApplianceTypeEnum.JUKEBOX:
            case IfcAudioVisualApplianceTypeEnum.MICROPHONE:
            case IfcAudioVisualApplianceTypeEnum.PLAYER:
            case IfcAudioVisualApplianceTypeEnum.PROJECTOR:
            case IfcAudioVisualApplianceTypeEnum.RECEIVER:
            case IfcAudioVisualApplianceTypeEnum.RECORDINGEQUIPMENT:
            case IfcAudioVisualApplianceTypeEnum.SPEAKER:
            case IfcAudioVisualApplianceTypeEnum.SWITCHER:
            case IfcAudioVisualApplianceTypeEnum.TELEVISION:
            case IfcAudioVisualApplianceTypeEnum.MONITOR:
            case IfcAudioVisualApplianceTypeEnum.TUNER:
            case IfcAudioVisualApplianceTypeEnum.NOTDEFINED:
              break;
            case IfcAudioVisualApplianceTypeEnum.MIXER:
              return new ClassificationSuggestion("OT");
          }
          break;
        case IfcElectricApplianceType electricApplianceType:
          // Each listed appliance kind returns one code. Cooler and freezer share "LH", dishwasher
          // and washing machine share "GV", and user-defined gets the same "GK" as refrigerator.
          switch (electricApplianceType.PredefinedType)
          {
            case IfcElectricApplianceTypeEnum.COOLER:
              return new ClassificationSuggestion("LH");
            case IfcElectricApplianceTypeEnum.DISHWASHER:
              return new ClassificationSuggestion("GV");
            case IfcElectricApplianceTypeEnum.ELECTRICCOOKER:
              return new ClassificationSuggestion("GA");
            case IfcElectricApplianceTypeEnum.FREEZER:
              return new ClassificationSuggestion("LH");
            case IfcElectricApplianceTypeEnum.MICROWAVE:
              return new ClassificationSuggestion("GF");
            case IfcElectricApplianceTypeEnum.REFRIGERATOR:
              return new ClassificationSuggestion("GK");
            case IfcElectricApplianceTypeEnum.TUMBLEDRYER:
              return new ClassificationSuggestion("GM");
            case IfcElectricApplianceTypeEnum.USERDEFINED :
              return new ClassificationSuggestion("GK");
            case IfcElectricApplianceTypeEnum.WASHINGMACHINE:
              return new ClassificationSuggestion("GV");
            // Sounders and any unlisted kind fall to a name test: a name containing "HØYTTALER"
            // gives "UH", otherwise the switch breaks and later checks run.
            case IfcElectricApplianceTypeEnum.SOUNDER :
            default:
              if (electricApplianceType.Name.ToString().ToUpper().Contains("HØYTTALER"))
                return new ClassificationSuggestion("UH");
              break;
          }
          break;
        case IfcElectricFlowStorageDeviceType electricFlowStorageDeviceType:
          return new ClassificationSuggestion("NB");
        case IfcSpaceHeaterType spaceHeaterType:
          return new ClassificationSuggestion("LH");
        case IfcElectricMotorType electricMotorType:
          return new ClassificationSuggestion("XM");
        case IfcJunctionBoxType junctionBoxType:
          return new ClassificationSuggestion("UX");
        case IfcLampType lampType:
          return new ClassificationSuggestion("UP");
        case IfcLightFixtureType lightFixtureType:
          return new ClassificationSuggestion("UP");
        case IfcOutletType outletType:
          // Data and power outlets get two candidates each and telephone outlets get one;
          // audio-visual, communications and user-defined outlets break out.
          switch (outletType.PredefinedType)
          {
            case IfcOutletTypeEnum.AUDIOVISUALOUTLET:
            case IfcOutletTypeEnum.USERDEFINED:
            case IfcOutletTypeEnum.COMMUNICATIONSOUTLET:
              break;
            case IfcOutletTypeEnum.DATAOUTLET:
              return new ClassificationSuggestion("UR", "UY");
            case IfcOutletTypeEnum.POWEROUTLET:
              return new ClassificationSuggestion("UD", "UT");
            case IfcOutletTypeEnum.TELEPHONEOUTLET:
              return new ClassificationSuggestion("UE");
          }
          break;
        case IfcProtectiveDeviceType protectiveDeviceType:
          // Only current limiters ("XQ") and earthing switches or earth leakage breakers ("QE")
          // get codes; the other listed protective kinds break out.
          switch (protectiveDeviceType.PredefinedType)
          {
            case IfcProtectiveDeviceTypeEnum.ARCPROTECTIONDEVICE:
            case IfcProtectiveDeviceTypeEnum.CIRCUITBREAKER:
            case IfcProtectiveDeviceTypeEnum.FUSEDISCONNECTOR:
            case IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTCIRCUITBREAKER:
            case IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTSWITCH:
            case IfcProtectiveDeviceTypeEnum.RESIDUALVOLTAGECIRCUITBREAKER:
            case IfcProtectiveDeviceTypeEnum.RESIDUALVOLTAGESWITCH:
            case IfcProtectiveDeviceTypeEnum.VARISTOR:
            case IfcProtectiveDeviceTypeEnum.USERDEFINED:
            case IfcProtectiveDeviceTypeEnum.NOTDEFINED:
              break;
            case IfcProtectiveDeviceTypeEnum.CURRENTLIMITER:
              return new ClassificationSuggestion("XQ");
            case IfcProtectiveDeviceTypeEnum.EARTHINGSWITCH:
            case IfcProtectiveDeviceTypeEnum.EARTHLEAKAGECIRCUITBREAKER:
              return new ClassificationSuggestion("QE");
          }
          break;
        case IfcSwitchingDeviceType switchingDeviceType:
          return new ClassificationSuggestion("XS");
        case IfcTransformerType transformerType:
          return new ClassificationSuggestion("XT");
      }

      //VVS
      switch (ifcType)
      {
        // Stacked case labels let duct segments and duct fittings share the same return.
        case IfcDuctSegmentType ductSegmentType:
        case IfcDuctFittingType ductFittingType:
          return new ClassificationSuggestion("KK");
      }

      switch (ifcType)
      {
        case IfcDuctSilencerType _:
          return new ClassificationSuggestion("QL");
        case IfcPipeSegmentType pipeSegmentAndFittingType:

          // Flexible segments and every other segment kind get the same "KR" that pipe fittings
          // get below.
          switch (pipeSegmentAndFittingType.PredefinedType)
          {
            case IfcPipeSegmentTypeEnum.FLEXIBLESEGMENT:
              return new ClassificationSuggestion("KR");
            default:
              return new ClassificationSuggestion("KR");
          }
        case IfcPipeFittingType _:
          return new ClassificationSuggestion("KR");
      }

      switch (ifcType)
      {
        // The "AVTREKK" and "FRALUFT" keywords are searched in both Name and ApplicableOccurrence
        // before "TILLUFT" is, so text containing both kinds of keyword yields "SF". Each text is
        // null-checked before it is converted.
        case IfcAirTerminalType airTerminalType:
          if ((airTerminalType.Name != null && (airTerminalType.Name.ToString().ToUpper().Contains("AVTREKK") || airTerminalType.Name.ToString().ToUpper().Contains("FRALUFT")) ||
               (airTerminalType.ApplicableOccurrence != null && (airTerminalType.ApplicableOccurrence.ToString().ToUpper().Contains("AVTREKK") || airTerminalType.ApplicableOccurrence.ToString().ToUpper().Contains("FRALUFT")))))
            return new ClassificationSuggestion("SF");

          if ((airTerminalType.Name != null && airTerminalType.Name.ToString().ToUpper().Contains("TILLUFT")) ||
              (airTerminalType.ApplicableOccurrence != null && airTerminalType.ApplicableOccurrence.ToString().ToUpper().Contains("TILLUFT")))
            return new ClassificationSuggestion("ST");

          // An air terminal with none of the keywords gets both codes.
          return new ClassificationSuggestion("ST", "SF");
      }

      //BYGG
      switch (ifcInstance)
      {
        // Building elements. From here on, occurrences are tested as well as types, so an element
        // without a type object can still be classified. A beam matches either by occurrence here
        // or by type in the next switch, with the same code either way.
        case IfcBeam _:
        {
          return new ClassificationSuggestion("AB");
        }
      }

      switch (ifcType)
      {
        case IfcBeamType _:
        {
          return new ClassificationSuggestion("AB");
        }
      }

      switch (ifcType)
      {
        // Columns follow the same pattern as beams, with the type switch first and the occurrence
        // switch second, and both give "AS".
        case IfcColumnType columnType:
          return new ClassificationSuggestion("AS");
      }

      switch (ifcInstance)
      {
        case IfcColumn _:
          return new ClassificationSuggestion("AS");
      }


      switch (ifcInstance)
      {
        // Curtain walls are matched by occurrence only; no curtain wall type is tested.
        case IfcCurtainWall _:
          return new ClassificationSuggestion("AV");
      }


      // A door matches by occurrence or by type. The helper is given the two door property names
      // and the configuration, and its result is the object whose properties and name are read
      // below.
      if (ifcInstance is IfcDoor || ifcType is IfcDoorType)
      {
        var typeOrInstance = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, new List<string>
        {
          "Pset_DoorCommon.FireRating",
          "Pset_DoorCommon.IsExternal"
        }, importConfiguration, logger);
        // Checks run in the order fire rating, then external flag, then name. Any non-empty
        // FireRating wins, so a door with FireRating "EI30" and IsExternal true gets
        // "DB","DI","DU", not the external pair.
        if(!string.IsNullOrEmpty(typeOrInstance.GetExPropertyStringValue("Pset_DoorCommon.FireRating")))
          return new ClassificationSuggestion("DB","DI","DU");
        if(typeOrInstance.GetExPropertyBoolValue("Pset_DoorCommon.IsExternal"))
          return new ClassificationSuggestion("DU", "DB");
        // A name containing "YTTER" gets the same pair as an external door.
        if(typeOrInstance.Name != null && typeOrInstance.Name.ToString().ToUpper().Contains("YTTER"))
          return new ClassificationSuggestion("DU", "DB");
        // A door with no fire rating, no external flag and no "YTTER" in its name gets four
        // candidates.
        return new ClassificationSuggestion("DI", "DB", "DF", "DU");
      }

      if (ifcInstance is IfcPlate || ifcType is IfcPlateType)
      {
        // The type is cast rather than pattern-matched. With a null ifcType the cast yields null,
        // the ?. comparison is false, and the plate gets "AP". Only sheet plates get "AG","DV".
        if (((IfcPlateType) ifcType)?.PredefinedType == IfcPlateTypeEnum.SHEET)
          return new ClassificationSuggestion("AG", "DV");
        return new ClassificationSuggestion("AP");
      }

      if (ifcInstance is IfcRailing || ifcType is IfcRailingType)
      {
        return new ClassificationSuggestion("QM","VM");
      }

      if (ifcInstance is IfcSlab || ifcType is IfcSlabType)
      {
        // This overload takes a single attribute name. When it returns null, or the enum is
        // BASESLAB or any unlisted value, the default "CK","VD" suggestion is kept.
        var ifcSlabTypeEnumValue = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "PredefinedType", importConfiguration, logger);
        var slabSuggestion = new ClassificationSuggestion("CK", "VD");
        if (ifcSlabTypeEnumValue != null)
        {
          // A reference comparison with ifcInstance tells whether the helper chose the occurrence;
          // if so its PredefinedType is read, otherwise the type's.
          var enumValue = ifcSlabTypeEnumValue == ifcInstance ? ((IfcSlab)ifcInstance).PredefinedType : ((IfcSlabType) ifcType).PredefinedType;
          switch (enumValue)
          {
            case IfcSlabTypeEnum.BASESLAB:
              break;
            case IfcSlabTypeEnum.FLOOR:
            case IfcSlabTypeEnum.ROOF:
              // Floors and roofs narrow the suggestion to "CK" alone by replacing the code array
              // of the already built suggestion.
              slabSuggestion.ClassificationCodes = new[] {"CK"};
              break;
          }
        }

        return slabSuggestion;
      }

      if (ifcInstance is IfcWall || ifcType is IfcWallType)
      {
        return new ClassificationSuggestion("AV");
      }


      if (ifcInstance is IfcWindow || ifcType is IfcWindowType)
      {
        return new ClassificationSuggestion("DV");
      }

      // Stairs, roofs and footings are matched by occurrence only; roofs and footings share "AK".
      switch (ifcInstance)
      {
        case IfcStair _:
          return new ClassificationSuggestion("CT");
      }


      switch (ifcInstance)
      {
        case IfcRoof _:
          return new ClassificationSuggestion("AK");
      }


      switch (ifcInstance)
      {
        case IfcFooting _:
          return new ClassificationSuggestion("AK");
      }

      // Furniture types, furnishing element types and furnishing occurrences all get the same
      // broad candidate list.
      if (ifcType is IfcFurnitureType || ifcType is IfcFurnishingElementType || ifcInstance is IfcFurnishingElement)
      {
        return new ClassificationSuggestion("AK", "FB", "FD", "FH", "FO", "FS", "FT", "FX", "GA", "GB", "GF", "GG", "GH", "GK", "GM", "GO", "GP", "GS", "GV", "GX", "HB", "IK", "IS", "QZ", "UP", "VS", "XM", "NW", "NX", "NY", "NM");
      }

      if (ifcInstance is IfcCovering || ifcType is IfcCoveringType)
      {
        // The same type-or-occurrence choice as for slabs; comparing the result with ifcInstance
        // selects whose PredefinedType is switched on.
        var typeOrInstance = GetTypeOrInstanceBasedOnConfig(ifcType, ifcInstance, "PredefinedType", importConfiguration, logger);
        var coveringTypeEnum = typeOrInstance == ifcInstance ? ((IfcCovering) ifcInstance).PredefinedType : ((IfcCoveringType) ifcType).PredefinedType;
        // Ceiling, insulation, molding, skirting board and tiling have codes; molding and tiling
        // share "BB","MM".
        switch (coveringTypeEnum)
        {
          case IfcCoveringTypeEnum.CEILING:
            return new ClassificationSuggestion("EB", "LD", "LH");
          case IfcCoveringTypeEnum.INSULATION:
            return new ClassificationSuggestion("AP", "EB");
          case IfcCoveringTypeEnum.MOLDING:
            return new ClassificationSuggestion("BB", "MM");
          case IfcCoveringTypeEnum.SKIRTINGBOARD:
            return new ClassificationSuggestion("EB");
          case IfcCoveringTypeEnum.TILING:
            return new ClassificationSuggestion("BB", "MM");
          case IfcCoveringTypeEnum.ROOFING:
          case IfcCoveringTypeEnum.FLOORING:
          case IfcCoveringTypeEnum.CLADDING:
          case IfcCoveringTypeEnum.MEMBRANE:
          case IfcCoveringTypeEnum.SLEEVING:
          case IfcCoveringTypeEnum.WRAPPING:
          default:
            break;
        }

        // Every other covering kind returns null right here instead of breaking, so a covering
        // never reaches the plumbing or transport checks below.
        return null;
      }


      //VVS
      switch (ifcType)
      {
        // Plumbing and HVAC types, reached only when no building rule above returned. Only fire
        // dampers get a code; other damper kinds break out to the transport check and then to
        // null.
        case IfcDamperType damperType:
          switch (damperType.PredefinedType)
          {
            case IfcDamperTypeEnum.FIREDAMPER:
              return new ClassificationSuggestion("SR");
          }
          break;
        case IfcValveType valveType:
          return new ClassificationSuggestion("SA", "SB", "SV", "SM");

        case IfcSpaceHeaterType spaceHeaterType:
          return new ClassificationSuggestion("LH");
        case IfcHeatExchangerType _:
          return new ClassificationSuggestion("LV");
        case IfcChillerType _:
          return new ClassificationSuggestion("LK");
        case IfcTankType tankType:
          // Basins and gas cylinders get "NT" alone. The default label also catches any unlisted
          // value, so a tank type always gets a suggestion.
          switch (tankType.PredefinedType)
          {
            case IfcTankTypeEnum.BASIN:
            case IfcTankTypeEnum.GASCYLINDER:
              return new ClassificationSuggestion("NT");
            case IfcTankTypeEnum.BUFFER:
            case IfcTankTypeEnum.EXPANSION:
            case IfcTankTypeEnum.BREATHINGBUFFER:
            case IfcTankTypeEnum.EXPANSIONTANK:
            case IfcTankTypeEnum.COMPRESSEDAIRTANK:
            case IfcTankTypeEnum.NOTDEFINED:
            case IfcTankTypeEnum.OILRETENTIONTRAY:
            case IfcTankTypeEnum.STORAGE:
            case IfcTankTypeEnum.USERDEFINED:
            default:
              return new ClassificationSuggestion("NT", "NU", "NO");
          }
        case IfcPumpType _:
          return new ClassificationSuggestion("JP", "JQ");
        case IfcUnitaryEquipmentType unitaryEquipmentType:
          // Heat pumps get "IV" and air-conditioning units get "IK"; the other listed unitary
          // kinds break out.
          switch (unitaryEquipmentType.PredefinedType)
          {
            case IfcUnitaryEquipmentTypeEnum.AIRHANDLER:
            case IfcUnitaryEquipmentTypeEnum.DEHUMIDIFIER:
            case IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM:
            case IfcUnitaryEquipmentTypeEnum.USERDEFINED:
            case IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT:
              break;
            case IfcUnitaryEquipmentTypeEnum.HEATPUMP:
              return new ClassificationSuggestion("IV");
            case IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT:
              return new ClassificationSuggestion("IK");
          }
          break;
        case IfcSanitaryTerminalType sanitaryTerminalType:
          // Each listed sanitary kind returns codes, and user-defined and undefined share a
          // six-code list. Any unlisted value returns null directly instead of breaking.
          switch (sanitaryTerminalType.PredefinedType)
          {
            case IfcSanitaryTerminalTypeEnum.BATH:
              return new ClassificationSuggestion("NM");
            case IfcSanitaryTerminalTypeEnum.BIDET:
              return new ClassificationSuggestion("NM");
            case IfcSanitaryTerminalTypeEnum.CISTERN:
              return new ClassificationSuggestion("NU");
            case IfcSanitaryTerminalTypeEnum.SHOWER:
              return new ClassificationSuggestion("FI");
            case IfcSanitaryTerminalTypeEnum.SINK:
              return new ClassificationSuggestion("NY");
            case IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN:
              return new ClassificationSuggestion("NY");
            case IfcSanitaryTerminalTypeEnum.TOILETPAN:
              return new ClassificationSuggestion("NX");
            case IfcSanitaryTerminalTypeEnum.URINAL:
              return new ClassificationSuggestion("NX");
            case IfcSanitaryTerminalTypeEnum.WASHHANDBASIN:
              return new ClassificationSuggestion("NY");
            case IfcSanitaryTerminalTypeEnum.WCSEAT:
              return new ClassificationSuggestion("NX", "FO");
            case IfcSanitaryTerminalTypeEnum.USERDEFINED:
              return new ClassificationSuggestion("NM", "NU", "NY", "FI", "FO", "NX");
            case IfcSanitaryTerminalTypeEnum.NOTDEFINED:
              return new ClassificationSuggestion("NM", "NU", "NY", "FI", "FO", "NX");
          }
          return null;
        case IfcInterceptorType interceptorType:
          // The four named interceptor kinds all map to "MO"; user-defined and undefined break
          // out.
          switch (interceptorType.PredefinedType)
          {
            case IfcInterceptorTypeEnum.USERDEFINED:
            case IfcInterceptorTypeEnum.NOTDEFINED:
              break;
            case IfcInterceptorTypeEnum.CUTOFF:
              return new ClassificationSuggestion("MO");
            case IfcInterceptorTypeEnum.GREASE:
              return new ClassificationSuggestion("MO");
            case IfcInterceptorTypeEnum.OIL:
              return new ClassificationSuggestion("MO");
            case IfcInterceptorTypeEnum.PETROL:
              return new ClassificationSuggestion("MO");
          }
          break;
        case IfcWasteTerminalType wasteTerminalType:
          var ifcWasteTerminalTypeEnum = wasteTerminalType.PredefinedType;
          // The suggestion starts null and is set only for cleaning points, connections, gullies
          // and inspection pits ("KN") and roof flashings ("KQ"). Rodding, trap, user-defined,
          // undefined and unlisted kinds keep null.
          ClassificationSuggestion suggestion = null;
          switch (ifcWasteTerminalTypeEnum)
          {
            case IfcWasteTerminalTypeEnum.CLEANINGPOINT:
              suggestion = new ClassificationSuggestion("KN");
              break;
            case IfcWasteTerminalTypeEnum.CONNECTION:
              suggestion = new ClassificationSuggestion("KN");
              break;
            case IfcWasteTerminalTypeEnum.GULLY:
              suggestion = new ClassificationSuggestion("KN");
              break;
            case IfcWasteTerminalTypeEnum.INSPECTIONPIT:
              suggestion = new ClassificationSuggestion("KN");
              break;
            case IfcWasteTerminalTypeEnum.ROOFFLASHING:
              suggestion = new ClassificationSuggestion("KQ");
              break;
            case IfcWasteTerminalTypeEnum.RODDING:
              break;
            case IfcWasteTerminalTypeEnum.TRAP:
              break;
            case IfcWasteTerminalTypeEnum.USERDEFINED:
              break;
            case IfcWasteTerminalTypeEnum.NOTDEFINED:
              break;
          }
          // This return runs for every waste terminal type, so none of them reaches the transport
          // check.
          return suggestion;

        case IfcFilterType filterType:
          // Air particle, odor and user-defined filters have candidate lists; other filter kinds
          // break out.
          switch (filterType.PredefinedType)
          {
            case IfcFilterTypeEnum.AIRPARTICLEFILTER:
              return new ClassificationSuggestion("MF", "MM", "MA");
            case IfcFilterTypeEnum.ODORFILTER:
              return new ClassificationSuggestion("MV", "MA", "MG");
            case IfcFilterTypeEnum.USERDEFINED:
              return new ClassificationSuggestion("MF", "MM", "MA", "MG", "MB", "MC", "MT", "MU", "MV", "MX");
          }
          break;

        case IfcFireSuppressionTerminalType fireSuppressionTerminalType:
          // Only FIREHYDRANTS and HYDRANT get "UZ"; breeching inlets, hose reels, sprinklers and
          // the other hydrant value break out.
          switch (fireSuppressionTerminalType.PredefinedType)
          {
            case IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET:
            case IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT:
            case IfcFireSuppressionTerminalTypeEnum.HOSEREEL:
            case IfcFireSuppressionTerminalTypeEnum.SPRINKLER:
              break;
            case IfcFireSuppressionTerminalTypeEnum.FIREHYDRANTS:
              return new ClassificationSuggestion("UZ");
            case IfcFireSuppressionTerminalTypeEnum.HYDRANT:
              return new ClassificationSuggestion("UZ");
          }
          break;
        case IfcFlowMeterType flowMeterType:
          // Oil meters are the only flow meter kind with a code ("RF").
          switch (flowMeterType.PredefinedType)
          {
            case IfcFlowMeterTypeEnum.ENERGYMETER:
            case IfcFlowMeterTypeEnum.GASMETER:
            case IfcFlowMeterTypeEnum.USERDEFINED:
            case IfcFlowMeterTypeEnum.WATERMETER:
            case IfcFlowMeterTypeEnum.NOTDEFINED:
              break;
            case IfcFlowMeterTypeEnum.OILMETER:
              return new ClassificationSuggestion("RF");
          }

          break;
      }

      switch (ifcType)
      {
        // The last rule, transport element types, gets "KH".
        case IfcTransportElementType _:
          return new ClassificationSuggestion("KH");
      }

      // Reached when no rule returned; null means no suggestion was found.
      return null;
    }
  }
}
