using System;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    /// A core user known only by its values (Id and UserId are one value), not loaded from the database.
    /// </summary>
    [Serializable]
    public class CoreUserStub : TellaLin.Common.DataAccess.User
    {
    }
}
