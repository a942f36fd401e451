/*
 * Checks whether two builds of an interface assembly expose the same public surface.
 * CompareSharedAssemblies first calls itself again inside a new AppDomain, passing the two paths
 * in and the bool result out through AppDomain data slots. Inside that domain, the local file is
 * loaded normally and the remote file reflection-only, and their types, public fields, methods and
 * parameter names are matched. The static constructor hooks OnReflectionOnlyResolve once in each
 * AppDomain, and that handler looks first beside the remote file, whose folder is kept in
 * s_remoteProbePath.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Tools
{
    public class InterfaceHelper
    {
        /// <summary>
        /// Set by CompareSharedAssemblies before the remote file is loaded, so its dependencies are
        /// looked for beside it first. While it is null or empty, the resolver skips that step.
        /// </summary>
        private static string s_remoteProbePath;
        /// <summary>
        /// Names the data slot that holds the two paths. Its presence tells CompareSharedAssemblies
        /// that it is already running inside the child domain.
        /// </summary>
        private const string CheckFilesKey = "InterfaceCheckFiles";
        private const string CheckResultKey = "InterfaceCheckResult";

        /// <summary>
        /// Static constructors run once per AppDomain, so the child domain registers its own
        /// resolver handler.
        /// </summary>
        static InterfaceHelper()
        {
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += OnReflectionOnlyResolve;
        }

        /// <summary>
        /// Resolves reflection-only dependencies of the interface assemblies.
        /// Falls back to the .NET Framework Facades reference assemblies.
        /// </summary>
        private static Assembly OnReflectionOnlyResolve(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name);

            // First try the remote interface's own directory
            if (!string.IsNullOrEmpty(s_remoteProbePath))
            {
                string candidate = Path.Combine(s_remoteProbePath, name.Name + ".dll");
                if (File.Exists(candidate))
                    return Assembly.ReflectionOnlyLoadFrom(candidate);
            }

            // Then try the helper's own directory
            string helperDir = Path.GetDirectoryName(typeof(InterfaceHelper).Assembly.Location);
            // Second probe location, tried only when the remote folder lacks the file.
            string candidate2 = Path.Combine(helperDir, name.Name + ".dll");
            if (File.Exists(candidate2))
                return Assembly.ReflectionOnlyLoadFrom(candidate2);

            // Then try the .NET Framework Facades reference assemblies
            string[] frameworkFacadeDirs = {
                @"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.8\Facades",
                @"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.7.2\Facades",
                @"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.7.1\Facades"
            };
            // The first facade folder that has the file wins, so newer framework versions take
            // precedence.
            foreach (string dir in frameworkFacadeDirs)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                if (File.Exists(path))
                    return Assembly.ReflectionOnlyLoadFrom(path);
            }

            // Final fallback
            try { return Assembly.ReflectionOnlyLoad(args.Name); }
            catch { return null; }
        }

        /// <summary>
        /// Returns true only when type, field, method and parameter counts match and every local
        /// member finds a remote one with the same name or signature.
        /// </summary>
        public static bool CompareSharedAssemblies(string localInterfaceFile, string remoteInterfaceFile)
        {
            // An AppDomain keeps the first file it loaded for an assembly name, so each check loads
            // the files in a new AppDomain of its own and runs this method again there.
            if (AppDomain.CurrentDomain.GetData(CheckFilesKey) == null)
            {
                // ApplicationBase points at this assembly's folder so the child domain can load
                // Tools to run the callback.
                AppDomain domain = AppDomain.CreateDomain("InterfaceCheck", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(InterfaceHelper).Assembly.Location) });
                try
                {
                    domain.SetData(CheckFilesKey, new[] { localInterfaceFile, remoteInterfaceFile });
                    // The lambda captures nothing and reads its input from domain data, so the
                    // delegate can be marshalled into the child domain.
                    domain.DoCallBack(() =>
                    {
                        string[] files = (string[])AppDomain.CurrentDomain.GetData(CheckFilesKey);
                        // In this nested call CheckFilesKey is set, so it does the real comparison
                        // instead of creating another domain.
                        AppDomain.CurrentDomain.SetData(CheckResultKey, CompareSharedAssemblies(files[0], files[1]));
                    });
                    return (bool)domain.GetData(CheckResultKey);
                }
                finally
                {
                    // Unloading the domain also drops every assembly loaded into it, whether the
                    // callback returned or threw.
                    AppDomain.Unload(domain);
                }
            }

            // Must run before the loads below, because dependency resolution can happen during
            // loading and type enumeration.
            s_remoteProbePath = Path.GetDirectoryName(remoteInterfaceFile);

            //the remote assembly is loaded reflection-only, so it is never executed
            var localAsm = Assembly.LoadFrom(localInterfaceFile);
            // Reflection-only loading lets the remote assembly be inspected even when it cannot
            // run here.
            var remoteAsm = Assembly.ReflectionOnlyLoadFrom(remoteInterfaceFile);

            // Use safe type loading to avoid ReflectionTypeLoadException
            // when reference assemblies have missing dependencies
            var localTypes = GetExportedTypesSafe(localAsm);
            var remoteTypes = GetExportedTypesSafe(remoteAsm);

            // The counts include only the types that could be loaded.
            if (localTypes.Length != remoteTypes.Length)
            {
                return false;
            }

            foreach (var localType in localTypes)
            {
                // FullName includes the namespace, so types with the same name in different
                // namespaces do not match.
                var remoteType = remoteTypes.FirstOrDefault(x => x.FullName == localType.FullName);
                if (remoteType == null)
                {
                    return false;
                }
                var remoteFields = remoteType.GetFields();
                var localFields = localType.GetFields();
                if (remoteFields.Length != localFields.Length)
                {
                    return false;
                }
                foreach (var localField in localFields)
                {
                    var remoteField = remoteFields.FirstOrDefault(x => x.Name == localField.Name);
                    if (remoteField == null)
                    {
                        return false;
                    }
                    // Types are compared by name because Type objects from the normal and
                    // reflection-only contexts are never equal.
                    if (remoteField.FieldType.FullName != localField.FieldType.FullName)
                    {
                        return false;
                    }
                }
                // GetMethods also returns inherited public methods and property accessors, so
                // these count too.
                var remoteMethods = remoteType.GetMethods();
                var localMethods = localType.GetMethods();
                if (remoteMethods.Length != localMethods.Length)
                {
                    return false;
                }
                foreach (var localMethod in localMethods)
                {
                    // ToString yields text such as "Void Send(Int32)", which covers the return
                    // type and parameter types but not parameter names.
                    var remoteMethod = remoteMethods.FirstOrDefault(x => x.ToString() == localMethod.ToString());
                    if (remoteMethod == null)
                    {
                        return false;
                    }
                    if (remoteMethod.ReturnType.ToString() != localMethod.ReturnType.ToString())
                    {
                        return false;
                    }
                    var remoteParameters = remoteMethod.GetParameters();
                    var localParameters = localMethod.GetParameters();
                    if (remoteParameters.Length != localParameters.Length)
                    {
                        return false;
                    }
                    foreach (var localParameter in localParameters)
                    {
                        // Parameters are matched by name regardless of position.
                        var remoteParameter = remoteParameters.FirstOrDefault(x => x.Name == localParameter.Name);
                        if (remoteParameter == null)
                        {
                            return false;
                        }
                    }
                    
                }

            }

            return true;
        }

        /// <summary>
        /// Get exported types from an assembly, gracefully handling ReflectionTypeLoadException
        /// when the assembly has unresolvable type references.
        /// </summary>
        private static Type[] GetExportedTypesSafe(Assembly asm)
        {
            try
            {
                // Only public, visible types are returned.
                return asm.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Return the types that were successfully loaded
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

    }
}
