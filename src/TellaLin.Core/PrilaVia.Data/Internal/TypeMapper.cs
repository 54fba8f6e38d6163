// PrilaVia.Data type mapping between .NET values and database values.
using System;
using System.Data;
using System.Globalization;

namespace PrilaVia.Data.Internal
{
    public interface ITypeMapper
    {
        object ConvertValueToDbType(object value);
        int GetEnumForDatabase(Type type, PropertyMetaInfo metaInfo);
        string GetParamValueAsSQLString(object value);
    }

    public class TypeMapper : ITypeMapper
    {
        /// <summary>Enums become their number, value objects their key, null DBNull.</summary>
        public object ConvertValueToDbType(object value)
        {
            // A null value, or a value object whose Id is null, becomes DBNull.
            if (value == null) return DBNull.Value;
            if (value is IValueObject vo) return vo.Id ?? DBNull.Value;
            // Enums are stored as int through Convert.ToInt32. An enum value outside the int range
            // throws OverflowException.
            if (value.GetType().IsEnum) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>The SqlDbType number for a .NET type.</summary>
        public int GetEnumForDatabase(Type type, PropertyMetaInfo metaInfo)
        {
            // Nullable is unwrapped first. Any type not listed, such as string, TimeSpan or
            // DateTimeOffset, falls through to NVarChar.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum || type == typeof(int)) return (int)SqlDbType.Int;
            if (type == typeof(Guid)) return (int)SqlDbType.UniqueIdentifier;
            if (type == typeof(DateTime)) return (int)SqlDbType.DateTime;
            if (type == typeof(bool)) return (int)SqlDbType.Bit;
            if (type == typeof(double)) return (int)SqlDbType.Float;
            if (type == typeof(float)) return (int)SqlDbType.Real;
            if (type == typeof(decimal)) return (int)SqlDbType.Decimal;
            if (type == typeof(long)) return (int)SqlDbType.BigInt;
            if (type == typeof(short)) return (int)SqlDbType.SmallInt;
            if (type == typeof(byte)) return (int)SqlDbType.TinyInt;
            if (type == typeof(byte[])) return (int)SqlDbType.VarBinary;
            return (int)SqlDbType.NVarChar;
        }

        /// <summary>A value as an SQL literal.</summary>
        public string GetParamValueAsSQLString(object value)
        {
            // Converting first turns enums into numbers and value objects into their key before
            // formatting.
            value = ConvertValueToDbType(value);
            switch (value)
            {
                case DBNull _: return "NULL";
                // Single quotes are doubled, so it's becomes 'it''s'.
                case string s: return "'" + s.Replace("'", "''") + "'";
                case Guid g: return "'" + g + "'";
                // Formatted to whole seconds; fractions of a second and the DateTimeKind are
                // dropped.
                case DateTime d: return "'" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                case bool b: return b ? "1" : "0";
                // Numbers use the invariant culture, so 1.5m becomes 1.5 whatever the thread's
                // culture.
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
