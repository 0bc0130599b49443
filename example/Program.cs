// The host's part, and no more: creates the MELMEDEX solver proxy and drives it from the command line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.Units;
using Melmedex.EngineeringData.Material;
using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Example
{
    /// <summary>
    /// Each subcommand builds its input from the arguments and a fresh proxy. The process exit code
    /// is 0 on success, 2 when the arguments are empty or the first word is unknown, and 1 for any
    /// exception thrown inside Main, which prints only "error: " and the message.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The keys listed here match the non-null entries of the keys array in Material, which is
        /// what key=value arguments are checked against.
        /// </summary>
        private const string Usage =
            "usage: info\n" +
            "       settings <Physics> <AnalysisType> [<analysis-settings.xml>] [Property=Value ...]\n" +
            "       settings <SettingsClassName> [Property=Value ...]\n" +
            "       material <material.json> [<UnitSystem> [<MaterialId> [<AnalysisType> [<PhysicsType>]]]] [key=value ...]\n" +
            "         keys: nonlinear, thermalstrain, polarizationx, bodytemp, femodeler, density, gasketgap\n";

        public static int Main(string[] args)
        {
            try
            {
                if (args.Length == 0)
                {
                    Console.Error.Write(Usage);
                    return 2;
                }
                // The proxy is created only after the empty-argument check, but it is inside the
                // try, so a failing constructor also ends with exit code 1.
                var proxy = new MELMEDEXProxy();
                switch (args[0])
                {
                    case "info":
                        Info(proxy);
                        return 0;
                    case "settings":
                        Settings(proxy, args);
                        return 0;
                    case "material":
                        Material(proxy, args);
                        return 0;
                    default:
                        Console.Error.Write(Usage);
                        return 2;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Prints the capability fields and only the runtime type names of the Settings and Options
        /// objects, not their contents.
        /// </summary>
        private static void Info(SolverProxy proxy)
        {
            Console.WriteLine("Name: " + proxy.Name);
            SolverCapabilities caps = proxy.Capabilities;
            Console.WriteLine("Dimension: " + caps.Dimension);
            Console.WriteLine("Domain: " + caps.Domain);
            Console.WriteLine("InData: " + caps.InData);
            Console.WriteLine("OutData: " + caps.OutData);
            Console.WriteLine("Physics: " + caps.Physics);
            Console.WriteLine("Settings: " + proxy.Settings.GetType().Name);
            Console.WriteLine("Options: " + proxy.Options.GetType().Name);
        }

        private static void Settings(MELMEDEXProxy proxy, string[] args)
        {
            SolverPhysics physics;
            SolverDomain domain;
            SolverSettings settings;
            int next;
            // Both words must parse as SolverPhysics and SolverDomain. If either fails, control
            // falls to the class-name form using args[1], so "settings X Y" with an unparsable Y
            // looks up a settings class named X.
            if (args.Length > 2 && Enum.TryParse(args[1], out physics) && Enum.TryParse(args[2], out domain))
            {
                next = 3;
                // The third argument counts as an XML file path unless it contains '='. For
                // example, "settings P A s.xml K=1" loads s.xml and starts edits at index 4, while
                // "settings P A K=1" uses defaults and starts at 3.
                if (args.Length > 3 && !args[3].Contains("="))
                {
                    // The controls carry the file text plus the raw physics and analysis strings
                    // as typed, not the parsed enums. The settings are then read back from
                    // proxy.Settings after Load.
                    var rep = new SMCAERep();
                    rep.SolverControls.SolverSettings = File.ReadAllText(args[3]);
                    rep.SolverControls.Physics = args[1];
                    rep.SolverControls.AnalysisType = args[2];
                    proxy.Load(rep);
                    settings = proxy.Settings;
                    next = 4;
                }
                else
                {
                    settings = ((IPhysicsAnalysisSettingsProvider)proxy).GetDefaultSettings(physics, domain);
                }
                // This check covers both the loaded and the default branch.
                if (settings == null)
                    throw new ArgumentException("no settings for " + args[1] + " " + args[2]);
            }
            else if (args.Length > 1)
            {
                // The lookup is by exact full name within the proxy's own assembly and namespace.
                // A type that is not a SolverSettings is rejected, and Activator needs a public
                // parameterless constructor or it throws into Main's handler.
                Type type = typeof(MELMEDEXProxy).Assembly.GetType(typeof(MELMEDEXProxy).Namespace + "." + args[1]);
                if (type == null || !typeof(SolverSettings).IsAssignableFrom(type))
                    throw new ArgumentException("no settings class " + args[1]);
                settings = (SolverSettings)Activator.CreateInstance(type);
                next = 2;
            }
            else
            {
                throw new ArgumentException("settings needs a physics and analysis type, or a settings class");
            }

            // Subscribing before the edits means every change a setter raises prints a line before
            // the grid is shown.
            settings.SettingValueChanged += (sender, change) => Console.WriteLine("host: settings changed (" + Describe(change) + ")");
            // Edits apply in argument order, so a later edit of the same property overrides an
            // earlier one.
            for (int i = next; i < args.Length; i++)
                Edit(settings, args[i]);
            PrintGrid(settings);
        }

        // An edit as a property grid makes it: through the property's setter.
        private static void Edit(SolverSettings settings, string assignment)
        {
            // The split is at the first '=', so the value may itself contain '='. A position of -1
            // means there is no '=', and 0 means the name is empty; both are rejected.
            int eq = assignment.IndexOf('=');
            if (eq <= 0)
                throw new ArgumentException("edit '" + assignment + "' is not Property=Value");
            string name = assignment.Substring(0, eq);
            string text = assignment.Substring(eq + 1);
            PropertyInfo property = settings.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                throw new ArgumentException("no settable property " + name + " on " + settings.GetType().Name);
            Quantity current = property.GetValue(settings) as Quantity;
            // A bare number for a Quantity property inherits the current unit. For example,
            // "P=0.5" with a current unit printing as mm becomes "0.5 [mm]" before parsing.
            if (current != null && !text.Contains("["))
                text += " [" + current.Unit + "]";
            // Assigning through the setter, rather than a field, is what lets the settings object
            // raise SettingValueChanged.
            property.SetValue(settings, SolverSettings.ParseValue(property.PropertyType, text));
        }

        private static void PrintGrid(SolverSettings settings)
        {
            Console.WriteLine(settings.GetType().Name);
            string group = null;
            // A group header is printed whenever the localized group differs from the previous
            // property's. Groups that are not adjacent in SpecProperties order therefore get
            // repeated headers.
            foreach (PropertyInfo property in settings.SpecProperties())
            {
                string name = property.Name;
                if (!settings.AllowDisplay(name))
                    continue;
                // spec is dereferenced without a check, so every property SpecProperties returns
                // is expected to carry SpecAttribute.
                SpecAttribute spec = property.GetCustomAttribute<SpecAttribute>();
                string thisGroup = Localize(settings, spec.Group);
                if (thisGroup != group)
                {
                    group = thisGroup;
                    Console.WriteLine("== " + group + " ==");
                }
                string[] strings;
                uint[] values;
                settings.GetPredefinedStrings(name, out strings, out values);
                ISolverSettingRange range = settings.Range(name);
                // Choices pair each string with the value at the same index when one exists. For
                // example, strings {"Off","On"} with values {0,1} print "Off=0, On=1".
                Console.WriteLine("  {0} ({1}) = {2} | editable: {3} | valid: {4} | style: {5}{6}{7}",
                    Localize(settings, spec.Label), name, settings.GetDisplayString(name),
                    settings.AllowEdit(name) ? "yes" : "no", settings.IsValid(name) ? "yes" : "no", settings.GetType(name),
                    range == null ? string.Empty : " | range: " + range,
                    strings == null ? string.Empty : " | choices: " + string.Join(", ", strings.Select((s, i) =>
                        s + (values != null && i < values.Length ? "=" + values[i].ToString(CultureInfo.InvariantCulture) : string.Empty))));
            }
        }

        private static string Localize(SolverSettings settings, string id)
        {
            // A null or empty id yields an empty label, and an id with no translation falls back
            // to the id itself.
            if (string.IsNullOrEmpty(id)) return string.Empty;
            return settings.GetLocalizedString(id) ?? id;
        }

        /// <summary>
        /// Maps the event payload to a label: null gives "all", property-change args or a
        /// MetaProperty give their name, a bool gives "refresh", and anything else gives its
        /// ToString.
        /// </summary>
        private static string Describe(object change)
        {
            if (change == null) return "all";
            var args = change as Melmedex.Core.DataModel.DataObjects.PropertyValueChangedEventArgs;
            if (args != null) return args.Name;
            var meta = change as Melmedex.Core.DataModel.DataObjects.MetaProperty;
            if (meta != null) return meta.Name;
            return change is bool ? "refresh" : change.ToString();
        }

        // The settings array a host hands GetMaterialDataRepresentation: id, unit system, nonlinear effects, thermal strain,
        // polarization +X, body reference temperature, commands for FE modeler, density, analysis type, physics type, gasket gap.
        private static void Material(MELMEDEXProxy proxy, string[] args)
        {
            if (args.Length < 2)
                throw new ArgumentException("material needs a material file");
            IMaterial material = MaterialReader.FromJson(File.ReadAllText(args[1]));
            var positional = args.Skip(2).Where(a => !a.Contains("=")).ToList();
            // The positional order differs from the array order. In "material m.json DS_SOLV_MKS
            // 3", positional[0] fills slot 1 (unit system) and positional[1] fills slot 0 (id).
            // The defaults are id 1, DS_SOLV_MKS, body temperature 22.0, FE modeler false, gasket
            // gap 0.0, and the other flags true.
            object[] settings =
            {
                positional.Count > 1 ? int.Parse(positional[1], CultureInfo.InvariantCulture) : 1,
                positional.Count > 0 ? positional[0] : "DS_SOLV_MKS",
                true, true, true, 22.0, false, true,
                HostEnum("AnalysisType", positional.Count > 2 ? positional[2] : "ATUnknown"),
                HostEnum("PhysicsType", positional.Count > 3 ? positional[3] : "ATUnknown"),
                0.0,
            };
            // Keys align by index with the settings array. The null slots (id, unit system,
            // analysis, physics) can only be set positionally.
            string[] keys = { null, null, "nonlinear", "thermalstrain", "polarizationx", "bodytemp", "femodeler", "density", null, null, "gasketgap" };
            foreach (string assignment in args.Skip(2).Where(a => a.Contains("=")))
            {
                // Only the key is lowercased, so key names are case-insensitive while the value
                // text is kept as typed.
                string key = assignment.Substring(0, assignment.IndexOf('=')).ToLowerInvariant();
                string text = assignment.Substring(assignment.IndexOf('=') + 1);
                int index = Array.IndexOf(keys, key);
                if (index < 0)
                    throw new ArgumentException("unknown setting " + key);
                // The replacement takes the type of the slot's current value. Bool slots use
                // bool.Parse, so "density=false" works, and the rest use invariant-culture
                // doubles, so "bodytemp=25.5" gives 25.5. A repeated key keeps its last value.
                settings[index] = settings[index] is bool ? (object)bool.Parse(text) : double.Parse(text, CultureInfo.InvariantCulture);
            }
            // The representation is written without a trailing newline.
            Console.Write(proxy.GetMaterialDataRepresentation(material, settings));
        }

        // The analysis and physics types are the plug-in's own flags enums: a value is one name or several joined with ','.
        private static object HostEnum(string name, string value)
        {
            // Enum.Parse ORs comma-joined names. An unknown enum type name leaves the type null
            // and makes Enum.Parse throw, which Main reports with exit code 1.
            return Enum.Parse(typeof(MELMEDEXProxy).Assembly.GetType(typeof(MELMEDEXProxy).Namespace + "." + name), value);
        }
    }
}
