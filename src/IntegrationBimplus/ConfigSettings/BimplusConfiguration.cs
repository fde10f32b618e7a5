/*
 * Connection settings for Bimplus: an application id and server address, plus a fixed static
 * application id.
 */
using System;

namespace Integration.Bimplus.ConfigSettings
{
  public class BimplusConfiguration
  {
    public Guid ApplicationId { get; set; }
    public static Guid GaltenixBimplusApplicationId { get; } = new Guid("00000000000000000000000000000000");
    public string Server { get; set; }
  }
}
