/*
 * Groups a team slug, a property template id and a project id as settable options.
 */
using System;

namespace Integration.Bimplus.ConfigSettings
{
  public class BimplusSyncOptions
  {
    public string TeamSlug { get; set; }
    public Guid PropertyTemplateId { get; set; }
    public Guid ProjectId { get; set; }
  }
}
