// PrilaVia.Data exceptions: the mapper's failures as its callers catch them.
using System;
using System.Runtime.Serialization;

namespace PrilaVia.Data.Exceptions
{
    [Serializable]
    public class MapperBaseException : Exception
    {
        public MapperBaseException() { }
        public MapperBaseException(string message) : base(message) { }
        public MapperBaseException(string message, Exception inner) : base(message, inner) { }
        protected MapperBaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>An object could not be stored because it breaks a rule of the mapping (a required value is missing).</summary>
    [Serializable]
    public class DirtyObjectException : MapperBaseException
    {
        public DirtyObjectException(string message) : base(message) { }
        protected DirtyObjectException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>The database refused a statement; <see cref="Exception.Source"/> holds the SQL.</summary>
    [Serializable]
    public class SqlCoreException : MapperBaseException
    {
        public SqlCoreException(string message, Exception inner) : base(message, inner) { }
        protected SqlCoreException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public static SqlCoreException Create(Exception inner, string sql)
        {
            return new SqlCoreException(inner.Message, inner) { Source = sql };
        }
    }
}
