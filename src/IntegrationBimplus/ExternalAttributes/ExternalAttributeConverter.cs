/*
 * Converts Bimplus attribute DTOs into external attribute definitions. Groups are walked in
 * OrderNumber order, and each group's free attributes are converted with the group name as their
 * label. Fixed definitions can also be created directly from an id and a name. Results are
 * produced lazily, so the source is enumerated only when the caller iterates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Bimplus.Http.Dtos;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Bimplus.Rooms;
using Infrastructure.Extensions;

namespace Integration.Bimplus.ExternalAttributes
{
  internal static class ExternalAttributeConverter
  {
    public static IEnumerable<IExternalAttributeDefinition> BuildExternalAttributes(this IEnumerable<AttributeGroupDto> roomAttributeGroups)
    {
      foreach (var group in roomAttributeGroups.OrderBy(g => g.OrderNumber))
      {
        var groupName = group.Name.NonTranslated();
        foreach (var externalAttribute in group.FreeAttributes.BuildExternalAttributes(groupName))
          yield return externalAttribute;
      }
    }

    /// <summary>
    /// Attributes that are hidden or have no description are skipped.
    /// </summary>
    public static IEnumerable<IExternalAttributeDefinition> BuildExternalAttributes(this IEnumerable<AttributeDto> roomAttributes, FormattableString groupName)
      => roomAttributes
      .Where(attr => attr.Visible && attr.Description != null)
      .Select(attr => CreateFromDto(attr, groupName));

    /// <summary>
    /// Wraps a plain name as non-translated text and delegates to the other overload.
    /// </summary>
    public static ExternalAttributeDefinitionCommon CreateFixedAttributeDefinition(string id, string name, FormattableString groupLabel, bool isReadOnly = false)
      => CreateFixedAttributeDefinition(id, name.NonTranslated(), groupLabel, isReadOnly);

    public static ExternalAttributeDefinitionCommon CreateFixedAttributeDefinition(string id, FormattableString name, FormattableString groupLabel, bool isReadOnly = false)
    {
      var attr = new ExternalAttributeDefinitionCommon(id, name, groupLabel);
      attr.IsReadOnly = isReadOnly;
      return attr;
    }

    public static ExternalAttributeDefinitionCommon CreateFromDto(this AttributeDto attributeDto,
      FormattableString groupLabelFormat)
    {
      var attributeName = attributeDto.Name;
      // A unit is appended in parentheses, e.g. name Area with unit m2 gives "Area (m2)"; without
      // a unit the bare name is used untranslated.
      FormattableString displayName = attributeDto.Unit.IsNullOrEmpty()
        ? attributeName.NonTranslated()
        : (FormattableString)$"{attributeName} ({attributeDto.Unit})";

      var bimplusAttr = new ExternalAttributeDefinitionCommon(
        attributeDto.Id.ToGuidExternalId(),
        displayName,
        groupLabelFormat,
        attributeDto.Description.NonTranslated());

      // Attributes that are not changeable become read-only.
      bimplusAttr.IsReadOnly = !attributeDto.Changeable;
      return bimplusAttr;
    }
  }
}
