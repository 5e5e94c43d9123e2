/*
 * Loads an assembly embedded as a manifest resource and serves it both as a loadable assembly and
 * as a resource source. The static constructor registers both AppDomain resolve handlers before
 * loading the name built by GetStringBeforeComma, so that load is answered by ResolveAssemblyDll
 * from the embedded bytes.
 */
namespace ResourceStrings {
    using System;
    using System.IO;
    using System.Reflection;

    internal class Program {

        static Program() {
            AppDomain.CurrentDomain.ResourceResolve +=
                (new ResolveEventHandler(ResolveResourceDll));
            AppDomain.CurrentDomain.AssemblyResolve +=
                (new ResolveEventHandler(ResolveAssemblyDll));

            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            string resourceBase = GetStringBeforeComma(entryAssembly);
            s_SatelliteAssembly = Assembly.Load(resourceBase);
        }

        private static readonly Assembly s_SatelliteAssembly;

        /// <summary>
        /// Calling this empty method is enough to trigger the static constructor, which does all
        /// the setup.
        /// </summary>
        internal static void Initialize() {
            // no-op
        }

        private static Assembly ResolveAssemblyDll(object sender, ResolveEventArgs args) {
            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            string resourceBase = GetStringBeforeComma(entryAssembly);

            // Only names beginning with the base are served, from the manifest resource stored
            // under exactly that name.
            if (args.Name.StartsWith(resourceBase)) {
                Stream stream = entryAssembly.GetManifestResourceStream(resourceBase);
                byte[] buffer = EmbeddedAssemblyReader.Read(97L, stream);

                return (Assembly.Load(buffer));
            }

            //if returning null, the runtime will continue to resolve the assembly elsewhere
            return null;
        }

        private static string GetStringBeforeComma(Assembly entryAssembly) {
            string name = entryAssembly.FullName;
            int firstComma = name.IndexOf(',');
            if (firstComma >= 0) name = name.Substring(0, firstComma);
            return (name + '&');
        }

        /// <summary>
        /// Returns the loaded satellite assembly only when it lists a resource named exactly as
        /// requested.
        /// </summary>
        private static Assembly ResolveResourceDll(object sender, ResolveEventArgs args) {
            if (s_SatelliteAssembly != null) {
                string[] manifestResources = s_SatelliteAssembly.GetManifestResourceNames();
                foreach (string resource in manifestResources)
                    if (resource == args.Name) return s_SatelliteAssembly;
                return null;
            } else
                return s_SatelliteAssembly;
        }
    }
}
