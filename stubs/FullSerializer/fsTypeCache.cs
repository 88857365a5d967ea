// Stands in for FullSerializer's type cache (FullSerializer.Internal.fsTypeCache): records the assemblies handed to it.
using System.Collections.Generic;
using System.Reflection;

namespace FullSerializer.Internal
{
    public static class fsTypeCache
    {
        public static readonly List<Assembly> Assemblies = new List<Assembly>();

        public static void UseTypeToLocateAndAddAssembly<T>()
        {
            Assembly assembly = typeof(T).Assembly;
            if (!Assemblies.Contains(assembly))
            {
                Assemblies.Add(assembly);
            }
        }
    }
}
