using System;

namespace TellaLin.Dao.Core
{
    /// <summary>
    /// Version record for one AppKey. It inherits a fresh Id and IsNew = true from EntityStub.
    /// </summary>
    [Serializable]
    public class AppVersionStub : EntityStub, IAppVersion
    {
        private string appKey;
        /// <summary>
        /// Le nom du module.
        /// </summary>
        public string AppKey
        {
            get => appKey;
            set => appKey = value;
        }

        string version;
        /// <summary>
        /// Contient la version de l'application.
        /// </summary>
        public string Version
        {
            get => version;
            set => version = value;
        }

        DateTime installDate;
        /// <summary>
        /// Contient la date de l'instalation de l'instance en question.
        /// </summary>
        public DateTime InstallDate
        {
            get => installDate;
            set => installDate = value;
        }

        /// <summary>
        /// This flag is only meaningful during a database migration. In all other cases false is
        /// treated as consistent.
        /// </summary>
        bool isInconsistent;
        /// <summary>
        /// Obtient ou définit une valeur indiquant si une incohérence a été constatée. Est utilisé lors d'une migration
        /// de base de données. Dans tous les autres cas non cohérent = cohérent.
        /// </summary>
        public bool IsInconsistent
        {
            get => isInconsistent;
            set => isInconsistent = value;
        }
    }
}
