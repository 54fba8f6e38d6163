namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using PrilaVia.Data;

    using TellaLin.Common.DataAccess;

    /// <summary>
    /// Defines an ORM object representing a settings record in the database.
    /// </summary>
    /// <seealso cref="TellaLin.Common.DataAccess.Entity" />
    /// <seealso cref="TellaLin.Datafox.DataAccessLayer.Database.IAppSetting" />
    [Table("DF_SETTINGS")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AppSettingDbo : Entity, IAppSetting
    {
        /// <summary>
        /// Gets or sets the localized key of the setting.
        /// </summary>
        [PropertyName("KEY")]
        [PropertyLength(255)]
        [Required]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the localized value.
        /// </summary>
        [PropertyName("VALUE")]
        [PropertyLength(255)]
        [Required]
        public string Value { get; set; }

        /// <summary>
        /// Creates a new mapper for this mapping type.
        /// </summary>
        /// <returns>A new mapper instance.</returns>
        public override IValueObject CreateNewObject() => new AppSettingDbo();
    }
}
