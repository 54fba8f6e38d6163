namespace TellaLin.Business.Resources
{
    /// <summary>
    /// Texts of the change request approval (stands for the .resx-backed strings class).
    /// </summary>
    public class ChangeRequestBCRes
    {
        internal ChangeRequestBCRes()
        {
        }

        /// <summary>Group name of an approver who approves as administrator.</summary>
        public static string Administration => "Administration";

        public static string NoApproverFound => "Kein Genehmiger gefunden";

        /// <summary>Put before the reason in the description of a declined entry.</summary>
        public static string DeclineReason => "Ablehnungsgrund:";
    }
}
