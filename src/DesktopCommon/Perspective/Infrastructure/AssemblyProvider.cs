/*
 * Returns the process's entry assembly through IAssemblyProvider by calling
 * Assembly.GetEntryAssembly.
 */
using System.Reflection;

namespace Desktop.Common.Perspective.Infrastructure
{
    public class AssemblyProvider : IAssemblyProvider
    {
        public Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly();
        }
    }
}
