// SQL Server stand-in for the Security library (not SQL Server): one stored procedure call, its
// parameters by name, the output values it sets and the result sets it returns.
using System;
using System.Collections.Generic;

namespace SqlStandIn
{
    public sealed class ProcedureCall
    {
        private readonly Dictionary<string, Parameter> parametersProperty = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> outputsProperty = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ProcedureCall(string name, IEnumerable<Parameter> parameters)
        {
            Name = name;
            foreach (Parameter p in parameters)
                parametersProperty[p.Name] = p;
        }

        public string Name { get; }

        public List<ResultSet> ResultSets { get; } = new List<ResultSet>();

        /// <summary>
        /// True when the client sent the parameter with a value of its own (a SQL NULL counts).
        /// </summary>
        public bool Has(string name)
        {
            return parametersProperty.TryGetValue(name, out Parameter p) && (p.Status & 0x02) == 0;
        }

        /// <summary>
        /// The value sent, null for SQL NULL; a parameter not sent, or sent as default, is error 201.
        /// </summary>
        public object Value(string name)
        {
            if (!Has(name))
            {
                string procedure = Name.Substring(Name.LastIndexOf('.') + 1);
                throw new SqlError(201, $"Procedure or function '{procedure}' expects parameter '{name}', which was not supplied.");
            }
            return parametersProperty[name].Value;
        }

        public string Text(string name) => Value(name)?.ToString();

        public int Int(string name) => Convert.ToInt32(Value(name));

        public bool Bit(string name) => Convert.ToBoolean(Value(name));

        public byte[] Bytes(string name) => (byte[])Value(name);

        public void Output(string name, object value) => outputsProperty[name] = value;

        internal object OutputOf(string name) => outputsProperty.TryGetValue(name, out object value) ? value : null;

        public ResultSet Rows(params Column[] columns)
        {
            ResultSet set = new ResultSet(columns);
            ResultSets.Add(set);
            return set;
        }
    }

    public sealed class ResultSet
    {
        public ResultSet(Column[] columns)
        {
            Columns = columns;
        }

        public Column[] Columns { get; }

        public List<object[]> Rows { get; } = new List<object[]>();

        public void Add(params object[] values) => Rows.Add(values);
    }

    public enum ColumnKind { Int, Text, Bit, DateTime, RowVersion }

    public sealed class Column
    {
        public Column(string name, ColumnKind kind)
        {
            Name = name;
            Kind = kind;
        }

        public string Name { get; }

        public ColumnKind Kind { get; }

        /// <summary>
        /// TYPE_INFO: int, nvarchar(4000), bit, datetime, binary(8).
        /// </summary>
        internal byte[] TypeInfo()
        {
            switch (Kind)
            {
                case ColumnKind.Int: return new byte[] { 0x26, 4 };
                case ColumnKind.Bit: return new byte[] { 0x68, 1 };
                case ColumnKind.DateTime: return new byte[] { 0x6F, 8 };
                case ColumnKind.RowVersion: return new byte[] { 0xAD, 8, 0 };
                default: return new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 };
            }
        }
    }
}
