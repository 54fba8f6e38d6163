/*
 * Base class for search criteria that carry a scope, which supplies the filter condition, and a
 * sort order. Neither is persisted or serialized, because of Ignore, XmlIgnore and NonSerialized.
 * After binary or XML serialization and back, Scope and OrderBy are null, and Condition returns
 * null until a scope is set again.
 */
using System;
using System.Xml.Serialization;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public abstract class SearchCriteria : Entity, ISearchCriteria
    {
        [NonSerialized]
        [XmlIgnore]
        private IScope scope;

        [NonSerialized]
        [XmlIgnore]
        private OrderBy orderBy;

        [Ignore]
        [XmlIgnore]
        public IScope Scope
        {
            get { return this.scope; }
            set { this.scope = value; }
        }

        [Ignore]
        [XmlIgnore]
        public OrderBy OrderBy
        {
            get { return this.orderBy; }
            set { this.orderBy = value; }
        }

        [Ignore]
        public virtual ICondition Condition
        {
            get
            {
                if (scope == null)
                    return null;
                return this.scope.Condition;
            }
        }
    }
}
