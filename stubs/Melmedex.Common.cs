// Stand-in for the small host libraries Ans.Common.Utilities, Melmedex.Math and the namespaces that the plug-in
// only names in using lines (Ans.ComponentSystem, Melmedex.ComponentSystem.Diagnostic, Melmedex.TabularData,
// Melmedex.Utility.CustomAttributes). Not the maker's code; only what this plug-in calls.
using System;

namespace Ans.Common.Utilities
{
    public static class ResolveHelper
    {
        private static bool initialized;

        /// <summary>Process set-up for the plug-in: lets host assemblies be found beside the plug-in's own.</summary>
        public static void Initialize()
        {
            if (initialized) return;
            initialized = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string dir = System.IO.Path.GetDirectoryName(typeof(ResolveHelper).Assembly.Location);
                string path = System.IO.Path.Combine(dir ?? ".", new System.Reflection.AssemblyName(args.Name).Name + ".dll");
                return System.IO.File.Exists(path) ? System.Reflection.Assembly.LoadFrom(path) : null;
            };
        }
    }
}

namespace Melmedex.Math
{
    public static class Compare
    {
        public const double DefaultTolerance = 1e-8;

        public static bool EqualRelative(double a, double b)
        {
            return EqualRelative(a, b, DefaultTolerance);
        }

        /// <summary>True when a and b differ by at most tolerance relative to the larger magnitude.</summary>
        public static bool EqualRelative(double a, double b, double tolerance)
        {
            if (a == b) return true;
            double scale = System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
            return System.Math.Abs(a - b) <= tolerance * scale;
        }
    }
}

namespace Ans.ComponentSystem { internal static class NamespaceMarker { } }
namespace Melmedex.ComponentSystem.Diagnostic { internal static class NamespaceMarker { } }
namespace Melmedex.TabularData { internal static class NamespaceMarker { } }
namespace Melmedex.Utility.CustomAttributes { internal static class NamespaceMarker { } }
