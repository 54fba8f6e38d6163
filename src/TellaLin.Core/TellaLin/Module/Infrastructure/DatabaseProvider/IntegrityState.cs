namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    ///     Status einer Datenbank-Tabelle.
    /// </summary>
    public enum IntegrityState
    {
        /// <summary>
        ///     Die Tabelle und alle Spalten existieren.
        /// </summary>
        Ok,

        /// <summary>
        ///     Es fehlt eine Tabelle.
        /// </summary>
        MissingTable,

        /// <summary>
        ///     Die Tabelle existiert, jedoch mit unzutreffenden Spalten.
        /// </summary>
        MismatchedFields,

        Optimal = Ok,
        Valid = Ok,
        TableMissing = MissingTable,
        TableNotExist = MissingTable,
        FieldMismatch = MismatchedFields
    }
}
