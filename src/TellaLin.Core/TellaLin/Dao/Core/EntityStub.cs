/*
 * Base entity whose instances each start with their own new Guid as Id and IsNew set to true.
 */
using System;

namespace TellaLin.Dao.Core
{
    [Serializable]
    public class EntityStub : IEntity
    {
        private Guid id = Guid.NewGuid();
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        bool isNew = true;
        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }
    }
}
