// Stands in for FullSerializer's type cache (FullSerializer.Internal.fsTypeCache): takes the assemblies handed to it and keeps nothing, as nothing reads them.
namespace FullSerializer.Internal
{
    public static class fsTypeCache
    {
        public static void UseTypeToLocateAndAddAssembly<T>()
        {
        }
    }
}
