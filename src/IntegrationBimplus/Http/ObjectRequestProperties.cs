/*
 * Bit flags combined with OR, e.g. Children | Geometry gives 6.
 */
using System;

namespace Integration.Bimplus.Http
{
  [Flags]
  internal enum ObjectRequestProperties
  {
    None = 0,
    InternalValues = 1,
    Children = 2,
    Geometry = 4,
    AttributDefinition = 8,
    Pset = 16,
    FreeAttribId = 128
  }
}
