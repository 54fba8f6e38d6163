using System;

namespace TellaLin.Dao.Admin
{
    /// <summary>
    /// A support access as the admin pages create it, each under an id of its own.
    /// </summary>
    public class ItSupportStub : IItSupport
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public DateTime StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public string Reason { get; set; }

        public string Signature { get; set; }

        public int SupportTime { get; set; }

        public bool IsNew { get; set; } = true;
    }
}
