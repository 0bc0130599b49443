// Stand-in for the host library Ans.TabularData: qualifiers, variable tables and sorted row sets over the
// engineering-data tables of Melmedex.EngineeringData.cs. Not the maker's code; only what this plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melmedex.EngineeringData.Core;

namespace Ans.TabularData
{
    public interface IQualifier
    {
        string Name { get; }
        /// <summary>The qualifier's value (its active option).</summary>
        string Qualification { get; }
    }

    public interface IQualifierColl : IEnumerable<IQualifier> { }

    public interface IVariableTable
    {
        string TypeName { get; set; }
        string Behavior { get; set; }
        IDataVariableColl Variables { get; }
        IDataVariable GetVariableByType(string typeName);
    }

    public interface ISortedVariableTable
    {
        /// <summary>Number of rows.</summary>
        int Count { get; }
        /// <summary>Sorts the rows by one variable, or by several joined with "::".</summary>
        string OrderBy { set; }
        /// <summary>One group of rows per distinct value of the sort variable(s), in order.</summary>
        ISortedVariableTableColl UniqueSet { get; }
        /// <summary>The datum of a variable (by name or type) at a row, in a unit system; null when there is no such variable.</summary>
        IDatum GetDatum(int row, string variableName, string unitSystem);
    }

    public interface ISortedVariableTableColl : IEnumerable<ISortedVariableTable>
    {
        int Count { get; }
        ISortedVariableTable Get(int index);
    }

    public class Qualifier : IQualifier
    {
        public Qualifier(string name, string qualification)
        {
            Name = name;
            Qualification = qualification;
        }

        public string Name { get; private set; }
        public string Qualification { get; private set; }
    }

    public class QualifierColl : IQualifierColl
    {
        private readonly List<IQualifier> items = new List<IQualifier>();

        public void Add(string name, string qualification)
        {
            items.Add(new Qualifier(name, qualification));
        }

        public IQualifier GetByName(string name)
        {
            return items.FirstOrDefault(q => q.Name == name);
        }

        /// <summary>The active option (value) of the qualifier of that name; null when there is none.</summary>
        public string GetActiveOptionByName(string name)
        {
            IQualifier q = GetByName(name);
            return q == null ? null : q.Qualification;
        }

        public IEnumerator<IQualifier> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A view of some rows of a table, in a chosen order.</summary>
    public class SortedVariableTable : ISortedVariableTable
    {
        private readonly IVariableTable table;
        private List<int> rows;
        private List<IDataVariable> keys = new List<IDataVariable>();

        public SortedVariableTable(IVariableTable table, IEnumerable<int> rows, string orderBy)
        {
            this.table = table;
            this.rows = rows.ToList();
            OrderBy = orderBy;
        }

        public int Count { get { return rows.Count; } }

        public string OrderBy
        {
            set
            {
                keys = (value ?? string.Empty).Split(new[] { "::" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(FindVariable).Where(v => v != null).ToList();
                rows = rows.OrderBy(r => r, Comparer<int>.Create(CompareRows)).ToList();
            }
        }

        public ISortedVariableTableColl UniqueSet
        {
            get
            {
                var groups = new List<ISortedVariableTable>();
                var current = new List<int>();
                string orderBy = string.Join("::", keys.Select(k => k.Name));
                foreach (int row in rows)
                {
                    if (current.Count > 0 && CompareRows(current[0], row) != 0)
                    {
                        groups.Add(new SortedVariableTable(table, current, orderBy));
                        current = new List<int>();
                    }
                    current.Add(row);
                }
                if (current.Count > 0 || groups.Count == 0)
                    groups.Add(new SortedVariableTable(table, current, orderBy));
                return new SortedVariableTableColl(groups);
            }
        }

        public IDatum GetDatum(int row, string variableName, string unitSystem)
        {
            IDataVariable variable = FindVariable(variableName);
            if (variable == null || row < 0 || row >= rows.Count) return null;
            return variable.GetConvertedDatum((uint)rows[row], unitSystem);
        }

        private IDataVariable FindVariable(string name)
        {
            return table.Variables.FirstOrDefault(v => v.Name == name) ?? table.GetVariableByType(name);
        }

        private int CompareRows(int a, int b)
        {
            foreach (IDataVariable key in keys)
            {
                int c = key.GetDatum(a, false).Value.CompareTo(key.GetDatum(b, false).Value);
                if (c != 0) return c;
            }
            return 0;
        }

        private class SortedVariableTableColl : ISortedVariableTableColl
        {
            private readonly List<ISortedVariableTable> items;
            public SortedVariableTableColl(List<ISortedVariableTable> items) { this.items = items; }
            public int Count { get { return items.Count; } }
            public ISortedVariableTable Get(int index) { return items[index]; }
            public IEnumerator<ISortedVariableTable> GetEnumerator() { return items.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}
