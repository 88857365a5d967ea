// Stands in for FullSerializer's type cache (FullSerializer.Internal.fsTypeCache): records the assemblies handed to it.
using System.Collections.Generic;
using System.Reflection;

namespace FullSerializer.Internal
{
    public static class fsTypeCache
    {
        public static readonly HashSet<Assembly> Assemblies = new HashSet<Assembly>();

        public static void UseTypeToLocateAndAddAssembly<T>()
        {
            Assemblies.Add(typeof(T).Assembly);
        }
    }
}
