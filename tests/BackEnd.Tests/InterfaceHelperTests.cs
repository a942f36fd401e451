/*
 * Compiles small C# sources into DLL files with CSharpCodeProvider and checks that
 * InterfaceHelper.CompareSharedAssemblies, given a local and a remote assembly path, returns true
 * only when both expose the same public types and members. Build writes each assembly into a fresh
 * temporary folder unless one is given, so cases never overwrite each other's files.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Tools;
using Xunit;

namespace BackEnd.Tests
{
    public class InterfaceHelperTests
    {
        private const string Shared =
            "namespace Shared { public interface IProvider { int Get(string key); } " +
            "public class Data { public int Count; public string Name { get; set; } } }";

        /// <summary>
        /// Numbers the default file names, so the local and remote builds of one case get different
        /// names (Shared1.dll, Shared2.dll and so on).
        /// </summary>
        private static int s_built;

        internal static string Build(string source, string dir = null, string fileName = null)
        {
            dir = dir ?? Path.Combine(Path.GetTempPath(), "ifcheck", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, fileName ?? "Shared" + ++s_built + ".dll");
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { OutputAssembly = file, GenerateInMemory = false }, source);
            // Stops the test with the compiler output when a source fails to build, so a false
            // comparison can't stem from a broken build.
            Assert.False(results.Errors.HasErrors, string.Join("; ", results.Output));
            return file;
        }

        /// <summary>
        /// Only the identical source gives true; an extra public class, an int field turned long,
        /// an added parameter and a renamed parameter each give false.
        /// </summary>
        [Theory]
        [InlineData(Shared, true)]
        [InlineData(Shared + " namespace Shared { public class Extra { } }", false)]
        [InlineData("namespace Shared { public interface IProvider { int Get(string key); } public class Data { public long Count; public string Name { get; set; } } }", false)]
        [InlineData("namespace Shared { public interface IProvider { int Get(string key, int more); } public class Data { public int Count; public string Name { get; set; } } }", false)]
        [InlineData("namespace Shared { public interface IProvider { int Get(string code); } public class Data { public int Count; public string Name { get; set; } } }", false)]
        public void CompareSharedAssemblies_IsTrueOnlyForTheSamePublicSurface(string remoteSource, bool expected)
        {
            Assert.Equal(expected, InterfaceHelper.CompareSharedAssemblies(Build(Shared), Build(remoteSource)));
        }

        [Fact]
        public void CompareSharedAssemblies_ReadsEachRemoteFileOfOneAssemblyName()
        {
            // Both remote files are named Remote.dll, in separate folders; the second one, with an
            // extra class, must give false, so the comparison has to read the file it is handed
            // rather than reuse the first one of that name.
            string local = Build(Shared);
            Assert.True(InterfaceHelper.CompareSharedAssemblies(local, Build(Shared, fileName: "Remote.dll")));
            Assert.False(InterfaceHelper.CompareSharedAssemblies(local, Build(Shared + " namespace Shared { public class Extra { } }", fileName: "Remote.dll")));
        }
    }
}
