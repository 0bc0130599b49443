// Stand-in for the host library Melmedex.EngineeringData (Core, Material, MaterialVariableTypeName): the engineering
// material model (materials, properties, property data tables, variables, datums), and a reader that builds a
// material from a plain JSON description. Not the maker's code; only what this plug-in calls, plus what a host
// needs to build and fill a material.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Ans.TabularData;
using Melmedex.Core.Units;

namespace Melmedex.EngineeringData
{
    public static class MaterialVariableTypeName
    {
        /// <summary>Predefined field variables and their solver TBFIELD labels; other names are user field variables.</summary>
        public static readonly Dictionary<string, string> DefinedFieldVariables = new Dictionary<string, string>
        {
            { "Temperature", "TEMP" }, { "Frequency", "FREQ" }, { "Time", "TIME" },
        };

        public static IEnumerable<string> CREEP_CONSTANTS(int first, int count) { return Series("Creep Constant ", first, count); }
        public static IEnumerable<string> CONSTANTS_A(int first, int count) { return Series("Constant A", first, count); }
        public static IEnumerable<string> CONSTANTS_B(int first, int count) { return Series("Constant B", first, count); }
        public static IEnumerable<string> CONSTANTS_C(int first, int count) { return Series("Constant C", first, count); }
        public static IEnumerable<string> CONSTANTS_E(int first, int count) { return Series("Constant E", first, count); }
        public static IEnumerable<string> MATERIAL_DIRECTION_CONSTANTS_A(int first, int count) { return Series("Material Direction Constant A", first, count); }
        public static IEnumerable<string> MATERIAL_DIRECTION_CONSTANTS_B(int first, int count) { return Series("Material Direction Constant B", first, count); }

        private static IEnumerable<string> Series(string prefix, int first, int count)
        {
            return Enumerable.Range(first, count).Select(i => prefix + i.ToString(CultureInfo.InvariantCulture)).ToList();
        }
    }
}

namespace Melmedex.EngineeringData.Core
{
    public interface IDatum
    {
        double Value { get; }
        string Unit { get; }
        /// <summary>The datum in a unit system, or in a unit (e.g. "degree" for "Angle").</summary>
        IDatum GetConvertedDatum(string unitSystemOrUnit, string quantityType);
    }

    public interface IMaterialVariable
    {
        IDatum GetConvertedDatum(uint row, string unitSystem, bool useDefault);
    }

    public interface IDataVariable : IMaterialVariable
    {
        string Name { get; }
        string TypeName { get; }
        string Unit { get; }
        string QuantityType { get; }
        bool Dependent { get; }
        IDatumColl DatumColl { get; }
        IDatum GetConvertedDatum(uint row, string unitSystem);
        IDatum GetDatum(int row, bool useDefault);
        void SetDatum(int row, double value, string unit, bool useDefault);
        IQualifier GetQualifierByName(string name);
        string GetQualifierActiveOptionByName(string name);
    }

    public interface IDatumColl : IEnumerable<IDatum>
    {
        int Count { get; }
    }

    public interface IDataVariableColl : IEnumerable<IDataVariable>
    {
        int Count { get; }
        IDataVariable Get(int index);
        IDataVariable GetByType(string typeName);
        IDataVariable AddNew(string typeName, bool dependent, string unit);
    }

    public class Datum : IDatum
    {
        public Datum(double value, string unit)
        {
            Value = value;
            Unit = unit ?? string.Empty;
        }

        public double Value { get; private set; }
        public string Unit { get; private set; }

        public IDatum GetConvertedDatum(string unitSystemOrUnit, string quantityType)
        {
            string target = UnitsManager.IsUnitSystem(unitSystemOrUnit)
                ? UnitsManager.GetQuantityUnitForUnitSystem(unitSystemOrUnit, quantityType)
                : unitSystemOrUnit;
            if (target == null || target == Unit) return this;
            return new Datum(UnitsManager.Convert(Value, Unit, target), target);
        }
    }

    public class DataVariable : IDataVariable
    {
        /// <summary>The value of a cell that holds no data.</summary>
        public const double DefaultValue = 7.888609052210118E-31;

        private readonly List<IDatum> data = new List<IDatum>();

        public DataVariable(string typeName, string name, bool dependent, string unit, string quantityType)
        {
            TypeName = typeName;
            Name = string.IsNullOrEmpty(name) ? typeName : name;
            Dependent = dependent;
            Unit = unit ?? string.Empty;
            QuantityType = string.IsNullOrEmpty(quantityType) ? typeName : quantityType;
            Qualifiers = new QualifierColl();
        }

        public string Name { get; private set; }
        public string TypeName { get; private set; }
        public string Unit { get; private set; }
        public string QuantityType { get; private set; }
        public bool Dependent { get; private set; }
        public QualifierColl Qualifiers { get; private set; }
        public IDatumColl DatumColl { get { return new DatumList(data); } }

        public IDatum GetDatum(int row, bool useDefault)
        {
            return row >= 0 && row < data.Count ? data[row] : new Datum(DefaultValue, Unit);
        }

        public IDatum GetConvertedDatum(uint row, string unitSystem, bool useDefault)
        {
            return GetDatum((int)row, useDefault).GetConvertedDatum(unitSystem, QuantityType);
        }

        public IDatum GetConvertedDatum(uint row, string unitSystem)
        {
            return GetConvertedDatum(row, unitSystem, false);
        }

        public void SetDatum(int row, double value, string unit, bool useDefault)
        {
            while (data.Count <= row) data.Add(new Datum(DefaultValue, Unit));
            data[row] = new Datum(value, unit);
            if (row == 0 && !string.IsNullOrEmpty(unit)) Unit = unit;
        }

        public IQualifier GetQualifierByName(string name) { return Qualifiers.GetByName(name); }
        public string GetQualifierActiveOptionByName(string name) { return Qualifiers.GetActiveOptionByName(name); }

        private class DatumList : IDatumColl
        {
            private readonly List<IDatum> items;
            public DatumList(List<IDatum> items) { this.items = items; }
            public int Count { get { return items.Count; } }
            public IEnumerator<IDatum> GetEnumerator() { return items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public class DataVariableColl : IDataVariableColl
    {
        private readonly List<IDataVariable> items;

        public DataVariableColl(List<IDataVariable> items) { this.items = items; }

        public int Count { get { return items.Count; } }
        public IDataVariable Get(int index) { return items[index]; }
        public IDataVariable GetByType(string typeName) { return items.FirstOrDefault(v => v.TypeName == typeName); }

        public IDataVariable AddNew(string typeName, bool dependent, string unit)
        {
            var variable = new DataVariable(typeName, null, dependent, unit, null);
            items.Add(variable);
            return variable;
        }

        public IEnumerator<IDataVariable> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Melmedex.EngineeringData.Material
{
    using Melmedex.EngineeringData.Core;

    public interface IMaterial
    {
        string Name { get; }
        IMaterialPropertyColl MaterialProperties { get; }
        IMaterialProperty GetPropertyByType(string typeName);
        /// <summary>True when the other material holds the same properties, tables and data.</summary>
        bool EqualsTo(IMaterial other);
    }

    public interface IMaterialPropertyColl : IEnumerable<IMaterialProperty>
    {
        int Count { get; }
        IMaterialProperty AddNew();
    }

    public interface IMaterialProperty
    {
        string Name { get; }
        string TypeName { get; set; }
        string Behavior { get; set; }
        string DefinitionMethod { get; set; }
        IMaterialPropertyDataColl MaterialPropertyDatas { get; }
        IQualifierColl QualifierColl { get; }
        IMaterialPropertyData GetMaterialPropertyDataByType(string typeName, string definitionMethod, string behavior);
        IQualifier GetQualifierByName(string name);
    }

    public interface IMaterialPropertyDataColl : IEnumerable<IMaterialPropertyData>
    {
        int Count { get; }
        IMaterialPropertyData AddNew();
        IMaterialPropertyData Get(int index);
        IMaterialPropertyData GetByType(string typeName, string definitionMethod, string behavior);
    }

    public interface IMaterialPropertyData : IVariableTable
    {
        string Name { get; }
        string DefinitionMethod { get; }
        int RowsCount { get; }
        IDataVariable PrimaryIndependent { get; }
        IDataVariableColl Dependents { get; }
        IDataVariableColl Independents { get; }
        IQualifierColl QualifierColl { get; }
        ISortedVariableTable GetSortedRowSet(string variableName);
        IMaterialVariable GetMaterialVariableByType(string typeName);
        IDatum GetInterpolatedDatum(double x, string xUnitSystem, string dependentTypeName, string outUnitSystem);
        IQualifier GetQualifierByName(string name);
        string GetQualifierActiveOptionByName(string name);
    }

    public class Material : IMaterial
    {
        private readonly PropertyColl properties = new PropertyColl();

        public Material(string name) { Name = name; }

        public string Name { get; private set; }
        public IMaterialPropertyColl MaterialProperties { get { return properties; } }

        public IMaterialProperty GetPropertyByType(string typeName)
        {
            return properties.FirstOrDefault(p => p.TypeName == typeName);
        }

        public bool EqualsTo(IMaterial other)
        {
            Material m = other as Material;
            return m != null && m.Content() == Content();
        }

        /// <summary>A text that holds every property, table, qualifier, variable and value.</summary>
        public string Content()
        {
            var text = new StringBuilder();
            foreach (MaterialProperty p in properties)
            {
                text.Append("P|").Append(p.TypeName).Append('|').Append(p.Behavior).Append('|').Append(p.DefinitionMethod);
                AppendQualifiers(text, p.QualifierColl);
                foreach (MaterialPropertyData d in p.MaterialPropertyDatas)
                {
                    text.Append("\nT|").Append(d.TypeName).Append('|').Append(d.Behavior).Append('|').Append(d.DefinitionMethod).Append('|').Append(d.Name);
                    AppendQualifiers(text, d.QualifierColl);
                    foreach (DataVariable v in d.Variables)
                    {
                        text.Append("\nV|").Append(v.TypeName).Append('|').Append(v.Name).Append('|').Append(v.Dependent).Append('|').Append(v.QuantityType);
                        AppendQualifiers(text, v.Qualifiers);
                        foreach (IDatum datum in v.DatumColl)
                            text.Append('|').Append(datum.Value.ToString("R", CultureInfo.InvariantCulture)).Append(' ').Append(datum.Unit);
                    }
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        private static void AppendQualifiers(StringBuilder text, IQualifierColl qualifiers)
        {
            foreach (IQualifier q in qualifiers) text.Append("|Q:").Append(q.Name).Append('=').Append(q.Qualification);
        }

        private class PropertyColl : IMaterialPropertyColl
        {
            private readonly List<IMaterialProperty> items = new List<IMaterialProperty>();
            public int Count { get { return items.Count; } }
            public IMaterialProperty AddNew()
            {
                var p = new MaterialProperty(null);
                items.Add(p);
                return p;
            }
            public IEnumerator<IMaterialProperty> GetEnumerator() { return items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public class MaterialProperty : IMaterialProperty
    {
        private readonly DataColl datas = new DataColl();
        private readonly QualifierColl qualifiers = new QualifierColl();
        private string name;

        public MaterialProperty(string typeName) { TypeName = typeName; }

        public string Name { get { return name ?? TypeName; } set { name = value; } }
        public string TypeName { get; set; }
        public string Behavior { get; set; }
        public string DefinitionMethod { get; set; }
        public IMaterialPropertyDataColl MaterialPropertyDatas { get { return datas; } }
        public IQualifierColl QualifierColl { get { return qualifiers; } }
        public QualifierColl Qualifiers { get { return qualifiers; } }

        public IMaterialPropertyData GetMaterialPropertyDataByType(string typeName, string definitionMethod, string behavior)
        {
            return datas.GetByType(typeName, definitionMethod, behavior);
        }

        public IQualifier GetQualifierByName(string name) { return qualifiers.GetByName(name); }

        private class DataColl : IMaterialPropertyDataColl
        {
            private readonly List<IMaterialPropertyData> items = new List<IMaterialPropertyData>();
            public int Count { get { return items.Count; } }
            public IMaterialPropertyData Get(int index) { return items[index]; }

            public IMaterialPropertyData AddNew()
            {
                var d = new MaterialPropertyData(null);
                items.Add(d);
                return d;
            }

            /// <summary>The first table of that type; a null or empty definition or behavior, asked or held, matches any.</summary>
            public IMaterialPropertyData GetByType(string typeName, string definitionMethod, string behavior)
            {
                return items.FirstOrDefault(d => d.TypeName == typeName && Matches(d.DefinitionMethod, definitionMethod) && Matches(d.Behavior, behavior));
            }

            private static bool Matches(string held, string asked)
            {
                return string.IsNullOrEmpty(asked) || string.IsNullOrEmpty(held) || held == asked;
            }

            public IEnumerator<IMaterialPropertyData> GetEnumerator() { return items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }

    public class MaterialPropertyData : IMaterialPropertyData
    {
        private readonly List<IDataVariable> variables = new List<IDataVariable>();
        private readonly QualifierColl qualifiers = new QualifierColl();
        private string name;

        public MaterialPropertyData(string typeName) { TypeName = typeName; }

        public string Name { get { return name ?? TypeName; } set { name = value; } }
        public string TypeName { get; set; }
        public string Behavior { get; set; }
        public string DefinitionMethod { get; set; }
        public IQualifierColl QualifierColl { get { return qualifiers; } }
        public QualifierColl Qualifiers { get { return qualifiers; } }
        public IDataVariableColl Variables { get { return new DataVariableColl(variables); } }
        public IDataVariableColl Dependents { get { return new DataVariableColl(variables.Where(v => v.Dependent).ToList()); } }

        /// <summary>The independents other than the primary one.</summary>
        public IDataVariableColl Independents { get { return new DataVariableColl(variables.Where(v => !v.Dependent).Skip(1).ToList()); } }

        /// <summary>The first independent variable: the table's x column.</summary>
        public IDataVariable PrimaryIndependent { get { return variables.FirstOrDefault(v => !v.Dependent); } }

        public int RowsCount { get { return variables.Count == 0 ? 0 : variables.Max(v => v.DatumColl.Count); } }

        public IDataVariable GetVariableByType(string typeName) { return variables.FirstOrDefault(v => v.TypeName == typeName); }
        public IMaterialVariable GetMaterialVariableByType(string typeName) { return GetVariableByType(typeName); }
        public IQualifier GetQualifierByName(string name) { return qualifiers.GetByName(name); }
        public string GetQualifierActiveOptionByName(string name) { return qualifiers.GetActiveOptionByName(name); }

        public ISortedVariableTable GetSortedRowSet(string variableName)
        {
            return new SortedVariableTable(this, Enumerable.Range(0, RowsCount), variableName);
        }

        /// <summary>The dependent linearly interpolated over the primary independent at x (held at the ends).</summary>
        public IDatum GetInterpolatedDatum(double x, string xUnitSystem, string dependentTypeName, string outUnitSystem)
        {
            IDataVariable y = GetVariableByType(dependentTypeName);
            if (y == null) return null;
            IDataVariable primary = PrimaryIndependent;
            int rows = RowsCount;
            if (primary == null || rows < 2) return y.GetConvertedDatum(0, outUnitSystem);

            var points = Enumerable.Range(0, rows)
                .Select(r => new { X = primary.GetConvertedDatum((uint)r, xUnitSystem).Value, Y = y.GetDatum(r, false).Value })
                .OrderBy(p => p.X).ToList();
            double value;
            if (x <= points[0].X) value = points[0].Y;
            else if (x >= points[rows - 1].X) value = points[rows - 1].Y;
            else
            {
                int i = points.FindIndex(p => p.X >= x);
                var a = points[i - 1];
                var b = points[i];
                value = a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
            }
            return new Datum(value, y.Unit).GetConvertedDatum(outUnitSystem, y.QuantityType);
        }

        public DataVariable AddVariable(DataVariable variable)
        {
            variables.Add(variable);
            return variable;
        }
    }

    /// <summary>
    /// Builds a material from a plain JSON description:
    /// { "Name": "...", "Properties": [ { "TypeName", "Behavior", "DefinitionMethod", "Name", "Qualifiers": { name: value },
    ///   "Tables": [ { "TypeName", "Behavior", "DefinitionMethod", "Name", "Qualifiers",
    ///   "Variables": [ { "TypeName", "Name", "Unit", "QuantityType", "Dependent", "Qualifiers", "Values": [ ... ] } ] } ] } ] }.
    /// </summary>
    public static class MaterialReader
    {
        public static Material FromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                var material = new Material(Text(root, "Name"));
                foreach (JsonElement p in Items(root, "Properties"))
                {
                    var property = (MaterialProperty)material.MaterialProperties.AddNew();
                    property.TypeName = Text(p, "TypeName");
                    property.Behavior = Text(p, "Behavior");
                    property.DefinitionMethod = Text(p, "DefinitionMethod");
                    property.Name = Text(p, "Name");
                    ReadQualifiers(p, property.Qualifiers);
                    foreach (JsonElement t in Items(p, "Tables"))
                    {
                        var table = (MaterialPropertyData)property.MaterialPropertyDatas.AddNew();
                        table.TypeName = Text(t, "TypeName") ?? property.TypeName;
                        table.Behavior = Text(t, "Behavior") ?? property.Behavior;
                        table.DefinitionMethod = Text(t, "DefinitionMethod") ?? property.DefinitionMethod;
                        table.Name = Text(t, "Name");
                        ReadQualifiers(t, table.Qualifiers);
                        foreach (JsonElement v in Items(t, "Variables"))
                        {
                            JsonElement dependent;
                            var variable = table.AddVariable(new DataVariable(Text(v, "TypeName"), Text(v, "Name"),
                                v.TryGetProperty("Dependent", out dependent) && dependent.GetBoolean(), Text(v, "Unit"), Text(v, "QuantityType")));
                            ReadQualifiers(v, variable.Qualifiers);
                            int row = 0;
                            foreach (JsonElement value in Items(v, "Values"))
                                variable.SetDatum(row++, value.GetDouble(), variable.Unit, false);
                        }
                    }
                }
                return material;
            }
        }

        private static string Text(JsonElement e, string name)
        {
            JsonElement value;
            return e.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        private static IEnumerable<JsonElement> Items(JsonElement e, string name)
        {
            JsonElement value;
            return e.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToList() : new List<JsonElement>();
        }

        private static void ReadQualifiers(JsonElement e, QualifierColl qualifiers)
        {
            JsonElement value;
            if (!e.TryGetProperty("Qualifiers", out value)) return;
            foreach (JsonProperty q in value.EnumerateObject())
                qualifiers.Add(q.Name, q.Value.ValueKind == JsonValueKind.String ? q.Value.GetString() : q.Value.GetRawText());
        }
    }
}
