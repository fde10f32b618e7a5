/*
 * Unknown is the default zero value and has no Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Domain.Ifc
{
  public enum ConfigurationAttributeType
  {
    Unknown,
    [Display(Name = "instance")]
    Instance,
    [Display(Name = "type")]
    Type
  }
}
