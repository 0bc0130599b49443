// Stand-in for the host library Melmedex.SolverManager.ServerLib: the solver-proxy base classes, the settings base
// that a property grid drives, and the solver enums. Not the maker's code; only what this plug-in calls, plus what a
// host needs to drive it.
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.Units;

namespace Melmedex.SolverManager.ServerLib
{
    [Flags]
    public enum SolverPhysics
    {
        None = 0, Mechanical = 0x1, ThermalFluids = 0x2, Electromagnetic = 0x4, Incompressible = 0x8, Compressible = 0x10,
        Thermal = 0x20, Isothermal = 0x40, MultiSpecies = 0x80
    }

    [Flags]
    public enum SolverDomain
    {
        None = 0, Static = 0x1, Transient = 0x2, Harmonic = 0x4, Buckling = 0x8, SpectrumResponse = 0x10,
        SinglePrecision = 0x20, DoublePrecision = 0x40
    }

    [Flags]
    public enum SolverDimension { None = 0, XY = 0x1, XZ = 0x2, XYZ = 0x4, Axisymmetric = 0x8 }

    [Flags]
    public enum SolverDataType { None = 0, ASCIIMedium = 0x1, ASCIISmall = 0x2, BinarySimple = 0x4 }

    /// <summary>
    /// Editor styles of a grid row, used as flags. The line-edit and list controls are bases (0x100000, 0x200000) that
    /// the older names are built on: EDITCONTROL_NORMAL, STYLE_NORMAL | STYLE_READONLY, LISTSTANDARD_MANDATORY.
    /// </summary>
    [Flags]
    public enum PropertyItemStyles : uint
    {
        None = 0, Normal = 0, Default = 0, NOSTYLE = 0, STYLE_NORMAL = 0,
        Integer = 0x1, IntegerItemStyle = 0x2, DoubleItemStyle = 0x4, Number = 0x8, StringItemStyle = 0x10, String = 0x20,
        Quantity = 0x40, ReadOnly = 0x80, Units = 0x100, Expression = 0x200, TableOrString = 0x400, Disabled = 0x800,
        ValueRequired = 0x1000, SortStandardProperties = 0x2000, SortDropDownProperties = 0x4000, Caption = 0x8000,
        DirectorySelector = 0x10000, IndexedList = 0x20000, List = 0x40000, Combo = 0x80000,
        LINEEDITBASE = 0x100000, EDITCONTROL_NORMAL = 0x100000, STYLE_READONLY = 0x100080,
        CUSTOMBASE = 0x200000, LISTSTANDARD_MANDATORY = 0x200000,
        ComboDropDownList = 0x400000, DropDown = 0x800000, ComboBoxFreeFormItemStyle = 0x1000000, ComboEdit = 0x2000000,
    }

    public interface ISolverSettingRange { }

    public class SolverSettingRange<T> : ISolverSettingRange
    {
        public SolverSettingRange(T min, T max)
        {
            Minimum = min;
            Maximum = max;
        }

        public T Minimum { get; private set; }
        public T Maximum { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}, {1}]", Minimum, Maximum);
        }
    }

    public interface ISupportsTimeSteps
    {
        int Count { get; set; }
        int Current { get; set; }
        int RestartFromSubStep { get; set; }
        void EndTime(int step, double val);
        double EndTime(int step);
    }

    /// <summary>
    /// Base of every settings object: the host shows its Spec properties in a property grid and asks the object
    /// about each (display, edit, validity, style, range, choices, display string).
    /// </summary>
    [Serializable]
    public class SolverSettings : PropertyObject
    {
        private int suppressCount;

        /// <summary>Raised by the setters after the new value is stored.</summary>
        public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        /// <summary>Tells the host that the settings changed (what changed: true, a MetaProperty, event args or null).</summary>
        public event Action<SolverSettings, object> SettingValueChanged;

        public virtual bool AllowDisplay(string propertyName) { return true; }
        public virtual bool AllowEdit(string propertyName) { return true; }
        public virtual bool IsValid(string propertyName) { return true; }
        public virtual PropertyItemStyles GetType(string propertyName) { return PropertyItemStyles.Default; }
        public virtual ISolverSettingRange Range(string propertyName) { return null; }
        public virtual string GetLocalizedString(string id) { return id; }

        public virtual void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            strings = null;
            values = null;
        }

        /// <summary>Shows any property's value: numbers in invariant culture, enum names, strings, quantities.</summary>
        public virtual string GetDisplayString(string propertyName)
        {
            object value = GetProperty(propertyName);
            if (value == null) return string.Empty;
            Quantity q = value as Quantity;
            if (q != null) return FormatDisplayString(q);
            IFormattable f = value as IFormattable;
            if (f != null && !(value is Enum)) return f.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>The properties a grid shows and a settings file holds: the public ones with a Spec attribute.</summary>
        public PropertyInfo[] SpecProperties()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<SpecAttribute>() != null && p.CanRead).ToArray();
        }

        /// <summary>Writes every Spec property as an element of its name.</summary>
        public virtual void Save(XmlTextWriter xmlWriter)
        {
            foreach (PropertyInfo p in SpecProperties())
            {
                object value = p.GetValue(this);
                xmlWriter.WriteElementString(p.Name, value == null ? string.Empty :
                    Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Sets every Spec property that has a child element of its name under the node.</summary>
        public virtual void Resume(XmlNode xmlNode)
        {
            foreach (PropertyInfo p in SpecProperties())
            {
                XmlNode child = xmlNode.SelectSingleNode(p.Name);
                if (child != null && p.CanWrite)
                    p.SetValue(this, ParseValue(p.PropertyType, child.InnerText));
            }
        }

        /// <summary>Converts text into a property's type: numbers, bools, strings, enum names, quantities.</summary>
        public static object ParseValue(Type type, string text)
        {
            text = text.Trim();
            if (type == typeof(string)) return text;
            if (type == typeof(Quantity)) return Quantity.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        protected void SetPropertyAndFireEvent<T>(ref T field, T value, Expression<Func<T>> property)
        {
            field = value;
            if (suppressCount > 0) return;
            string name = ((MemberExpression)property.Body).Member.Name;
            EventHandler<PropertyValueChangedEventArgs> handler = PropertyValueChanged;
            if (handler != null) handler(this, new PropertyValueChangedEventArgs(name));
        }

        protected void OnSettingValueChanged(object change)
        {
            Action<SolverSettings, object> handler = SettingValueChanged;
            if (handler != null) handler(this, change);
        }

        protected void SuppressEventNotification() { suppressCount++; }
        protected void UnsuppressEventNotification() { if (suppressCount > 0) suppressCount--; }

        /// <summary>A quantity in the base unit of its type (Time: s, Frequency: Hz).</summary>
        public static Quantity CreateQuantity(double value, string quantityType)
        {
            return new Quantity(value, UnitsManager.GetQuantityUnitForUnitSystem("SI", quantityType));
        }

        protected string FormatDisplayString(Quantity quantity)
        {
            return quantity == null ? string.Empty : quantity.ToString();
        }
    }

    public abstract class SolverCapabilities
    {
        public abstract SolverDimension Dimension { get; }
        public abstract SolverDomain Domain { get; }
        public abstract SolverDataType InData { get; }
        public abstract SolverDataType OutData { get; }
        public abstract SolverPhysics Physics { get; }
    }

    /// <summary>What the host knows of one analysis: its solver controls.</summary>
    public class SMCAERep
    {
        public SMCAERep() { SolverControls = new SolverControls(); }
        public SolverControls SolverControls { get; set; }
    }

    public class SolverControls
    {
        /// <summary>XML text whose root element is AnalysisSettings.</summary>
        public string SolverSettings { get; set; }
        /// <summary>Name of a SolverPhysics member.</summary>
        public string Physics { get; set; }
        /// <summary>Name of a SolverDomain member.</summary>
        public string AnalysisType { get; set; }
    }

    public interface IPhysicsAnalysisSettingsProvider
    {
        SolverSettings GetDefaultSettings(SolverPhysics physicsType, SolverDomain analysisType);
    }

    /// <summary>Base of the class a solver-manager host loads for one solver.</summary>
    public abstract class SolverProxy
    {
        public abstract string Name { get; }
        public abstract SolverCapabilities Capabilities { get; }
        public abstract SolverSettings Settings { get; }
        public abstract SolverSettings Options { get; }
        public virtual void Load(SMCAERep caeRep) { }
        public abstract string GetMaterialDataRepresentation(object inputObject, object inputSettings);
    }

    public static class Utility
    {
        /// <summary>
        /// True where a cohesive-zone variable does not apply to the chosen debonding mode: the normal-direction variables
        /// (normal stress, contact gap, normal separation) in tangential-slip mode, the tangential ones in normal-separation
        /// mode. Mixed mode, or no mode, uses them all.
        /// </summary>
        public static bool IsCZMDebondingModeVariableRO(string variableName, string debondingMode)
        {
            if (string.IsNullOrEmpty(variableName) || string.IsNullOrEmpty(debondingMode)) return false;
            bool normal = variableName.Contains("Normal") || variableName.Contains("Gap");
            bool tangential = variableName.Contains("Tangential");
            if (debondingMode.StartsWith("Normal")) return tangential;
            if (debondingMode.StartsWith("Tangential")) return normal;
            return false;
        }
    }
}

namespace Melmedex.SolverManager.ServerLib.Settings { internal static class NamespaceMarker { } }
namespace Melmedex.SolverManager.ServerLib.Attributes { internal static class NamespaceMarker { } }
namespace Melmedex.SolverManager.ServerLib.Utilities { internal static class NamespaceMarker { } }
namespace Melmedex.SolverManager.SolverLib { internal static class NamespaceMarker { } }
