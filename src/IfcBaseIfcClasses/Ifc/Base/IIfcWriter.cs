/*
 * Declares creation of new instances, optionally running an init callback on the new object.
 */
using System;

namespace Ifc.Base
{
    public interface IIfcWriter
    {
        T New<T>();
        T New<T>(Action<T> init);
    }
}
