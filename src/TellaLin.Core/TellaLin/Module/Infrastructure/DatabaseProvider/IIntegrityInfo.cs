namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    ///     Sammelt Informationen zu den Integritätzustand eines Datensatzes/einer Tabelle
    /// </summary>
    public interface IIntegrityInfo
    {
        /// <summary>
        /// Set to MismatchedFields when the table exists with the wrong columns; MismatchedFields
        /// then lists them.
        /// </summary>
        IntegrityState State { get; }

        /// <summary>
        ///     Das Entity, welches wir uns gerade anschauen
        /// </summary>
        string TableName { get; }

        /// <summary>
        ///     ein String mit den falschen Feldnamen.
        /// </summary>
        string[] MismatchedFields { get; }
    }
}
