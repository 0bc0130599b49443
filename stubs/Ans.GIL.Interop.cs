// Stand-in for the host library Ans.GIL.Interop (general interpolation library): piecewise-linear interpolation
// of dependent columns over one or more independent columns. Not the maker's code; only what this plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ans.GIL.Interop
{
    public static class GIL
    {
        public enum Algorithm { LINEAR, LinearSpline }
    }

    /// <summary>A column of values, row by row.</summary>
    public class VariableData
    {
        public VariableData(List<double> values) { Values = values.ToArray(); }
        public double[] Values { get; private set; }
        public static implicit operator VariableData(List<double> values) { return new VariableData(values); }
    }

    public class IndependentVariable
    {
        public IndependentVariable(string name) { Name = name; }
        public string Name { get; private set; }
        internal double DefaultValue = double.NaN;
        internal Tuple<double, double> RangeValue;
        internal double[] Values = new double[0];
        /// <summary>The value used when a query does not name this variable.</summary>
        public double Default { set { DefaultValue = value; } }
        /// <summary>Query values are held within this range.</summary>
        public Tuple<double, double> Range { set { RangeValue = value; } }
        public VariableData Data { set { Values = value.Values; } }
    }

    public class DependentVariable
    {
        public DependentVariable(string name) { Name = name; }
        public string Name { get; private set; }
        internal double[] Values = new double[0];
        public VariableData Data { set { Values = value.Values; } }
    }

    public class GeneralInterpolationLibraryQuery
    {
        internal readonly Dictionary<string, double[]> Variables = new Dictionary<string, double[]>();

        public void AddQueryVariable(string name, double[] values)
        {
            Variables[name] = values;
        }
    }

    public class GeneralInterpolationLibrary
    {
        private readonly List<IndependentVariable> independents = new List<IndependentVariable>();
        private readonly List<DependentVariable> dependents = new List<DependentVariable>();
        private bool initialized;

        public IEnumerable<string> IndependentNames { get { return independents.Select(v => v.Name).ToList(); } }

        public IndependentVariable AddIndependentVariable(string name)
        {
            var v = new IndependentVariable(name);
            independents.Add(v);
            return v;
        }

        public DependentVariable AddDependentVariable(string name)
        {
            var v = new DependentVariable(name);
            dependents.Add(v);
            return v;
        }

        public void Initialize(GIL.Algorithm algorithm)
        {
            initialized = true;
        }

        /// <summary>
        /// The dependents at the queried points: result[d, p] is dependent d at point p. Independents that the query
        /// does not name take their Default; names the library does not hold are ignored.
        /// </summary>
        public double[,] Query(GeneralInterpolationLibraryQuery query)
        {
            if (!initialized) throw new InvalidOperationException("Initialize must be called before Query");
            int points = query.Variables.Count == 0 ? 1 : query.Variables.Values.Max(v => v.Length);
            var result = new double[dependents.Count, points];
            int rows = dependents.Count == 0 ? 0 : dependents.Min(d => d.Values.Length);
            for (int p = 0; p < points; p++)
            {
                var at = new double[independents.Count];
                for (int i = 0; i < independents.Count; i++)
                {
                    double[] values;
                    at[i] = query.Variables.TryGetValue(independents[i].Name, out values) ? values[System.Math.Min(p, values.Length - 1)]
                                                                                           : independents[i].DefaultValue;
                    if (independents[i].RangeValue != null)
                        at[i] = System.Math.Max(independents[i].RangeValue.Item1, System.Math.Min(independents[i].RangeValue.Item2, at[i]));
                }
                for (int d = 0; d < dependents.Count; d++)
                    result[d, p] = Interpolate(Enumerable.Range(0, rows).ToList(), 0, at, dependents[d].Values);
            }
            return result;
        }

        // Linear in each independent in turn: between the two nearest values of independent i (held at the ends),
        // each interpolated over the rows that hold that value.
        private double Interpolate(List<int> rows, int i, double[] at, double[] y)
        {
            if (rows.Count == 0) return double.NaN;
            if (i == independents.Count) return rows.Average(r => y[r]);
            double[] x = independents[i].Values;
            List<double> levels = rows.Select(r => x[r]).Distinct().OrderBy(v => v).ToList();
            double q = at[i];
            if (double.IsNaN(q) || q <= levels[0]) return Level(rows, i, at, y, levels[0]);
            if (q >= levels[levels.Count - 1]) return Level(rows, i, at, y, levels[levels.Count - 1]);
            int upper = levels.FindIndex(v => v >= q);
            double a = levels[upper - 1], b = levels[upper];
            double ya = Level(rows, i, at, y, a), yb = Level(rows, i, at, y, b);
            return ya + (yb - ya) * (q - a) / (b - a);
        }

        private double Level(List<int> rows, int i, double[] at, double[] y, double level)
        {
            return Interpolate(rows.Where(r => independents[i].Values[r] == level).ToList(), i + 1, at, y);
        }
    }
}
