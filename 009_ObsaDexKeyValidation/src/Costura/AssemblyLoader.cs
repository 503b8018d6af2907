/*
 * Resolves assemblies embedded as manifest resources of the executing assembly, using the Costura
 * naming scheme. Attach hooks ResolveAssembly into the current AppDomain's AssemblyResolve event,
 * so it must run before any embedded assembly is first needed. On each failed lookup the loader
 * checks a shared cache by simple name, then reads the resource Costura.{name}.dll (with its .pdb
 * when present), loads it from bytes and caches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Keyed by simple name without version or culture, case-insensitively, so Foo and foo
        /// share one entry; it is also the lock object.
        /// </summary>
        private static readonly Dictionary<string, Assembly> LoadedAssemblies =
            new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// If another thread cached the same name first, that assembly is returned instead, so
        /// callers all receive the first one cached.
        /// </summary>
        private static Assembly Remember(string name, Assembly loaded)
        {
            lock (LoadedAssemblies)
            {
                Assembly existing;
                if (LoadedAssemblies.TryGetValue(name, out existing))
                    return existing;
                LoadedAssemblies[name] = loaded;
                return loaded;
            }
        }
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            var name = assemblyName.Name;
            lock (LoadedAssemblies)
            {
                Assembly cached;
                if (LoadedAssemblies.TryGetValue(name, out cached))
                    return cached;
            }
            var resourceName = $"Costura.{name}.dll";
            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                // Returning null lets the runtime try other resolvers or fail the load as usual.
                if (stream == null)
                    return null;
                var assemblyRawBytes = new byte[stream.Length];
                stream.Read(assemblyRawBytes, 0, assemblyRawBytes.Length);

                var pdbName = Path.ChangeExtension(resourceName, "pdb");
                var pdbStream = assembly.GetManifestResourceStream(pdbName);
                try
                {
                    if (pdbStream != null)
                    {
                        var pdbRawBytes = new byte[pdbStream.Length];
                        pdbStream.Read(pdbRawBytes, 0, pdbRawBytes.Length);
                        return Remember(name, Assembly.Load(assemblyRawBytes, pdbRawBytes));
                    }
                }
                finally
                {
                    pdbStream?.Dispose();
                }
                return Remember(name, Assembly.Load(assemblyRawBytes));
            }
        }

        public static void Attach()
        {
            var currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += ResolveAssembly;
        }

    }
}
