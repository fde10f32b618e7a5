/*
 * Fixed defaults for team, project and property template, plus the preference key that
 * RoomAttributeConfigurationBuilder uses to store the last used room configuration.
 */
using System;

namespace Integration.Bimplus.ConfigSettings
{
  public static class TempDefaults
  {
    public static Guid CurrentPropertyTemplateId => BimplusApi.DefaultProjectAttributeTemplate;
    public static string CurrentTeamSlug => "galtenix-as-ft";
    public static Guid ProjectId => new Guid("a856e93a-8c7d-462d-a144-7b3889829ec7");
    public static string RoomAttributeConfigurationPreferenceName => "bimplus-roomAttributeConfiguration-id";
  }
}
