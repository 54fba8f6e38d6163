/*
 * Wraps a list as the single aaData field of a serialized table payload.
 */
using System.Collections.Generic;

namespace TellaLin.Web.Infrastructure
{
    public struct DataTableInit<T>
    {
        public DataTableInit(List<T> data)
        {
            this.aaData = data;
        }

        public List<T> aaData;
    }
}
