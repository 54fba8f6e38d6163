/*
 * Serializable search settings like SearchExtensionsStub, but with a list of UserIds beside the
 * single optional UserId.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class SearchSettingsStub : ISearchSettings
    {
        public Boolean IsLookupUniqueKeys { get; set; }
        public String GroupKey { get; set; }
        public Guid? UserId { get; set; }
        public List<Guid> UserIds { get; set; }
        public String Parameter { get; set; }
        public Int32? SequenceNr { get; set; }
    }
}
