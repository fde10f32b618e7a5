/*
 * String constants used with Bimplus objects: member names, object type names and project
 * attribute names.
 */
namespace Integration.Bimplus.Http
{
  internal static class BpConstants
  {
    /// <summary>
    /// Member names found on Bimplus objects.
    /// </summary>
    public static class ObjectMembers
    {
      public const string Attributes = "attributes";
      public const string Content = "content";
      public const string General = "general";
    }

    /// <summary>
    /// Names of object types
    /// </summary>
    public static class ObjectTypes
    {
      public const string Room = "Room";
      public const string Furnishing = "Furnishing";
      public const string Wall = "Wall";
    }

    /// <summary>
    /// Attributes that are part of Project
    /// </summary>
    public static class ProjectAttributes
    {
      public const string Project = "project";
      /// <summary>
      /// The value contains a space, so it must be matched exactly as written.
      /// </summary>
      public const string PropertyTemplate = "properties template";
    }
  }
}
