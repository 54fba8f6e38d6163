using System;

namespace TellaLin.AppServer.Services
{
    /// <summary>
    /// Available Update of Client
    /// </summary>
    [Serializable]
    public class WebUpdateInfo
    {
        /// <summary>
        /// Application name
        /// </summary>
        private readonly string application;

        /// <summary>
        /// The version formatted as 'Major.Minor.Build.Revision'
        /// </summary>
        private readonly string version;

        /// <summary>
        /// Download Url
        /// </summary>
        private readonly string downloadUrl;

        /// <summary>
        /// Info Url
        /// </summary>
        private readonly string infoUrl;

        /// <summary>
        /// The build number of version number.
        /// </summary>
        private readonly int build;

        /// <summary>
        /// The major version number
        /// </summary>
        private readonly int major;

        /// <summary>
        /// The minor version number
        /// </summary>
        private readonly int minor;

        /// <summary>
        /// The revision number
        /// </summary>
        private readonly int revision;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebUpdateInfo"/> class.
        /// </summary>
        /// <param name="applicationParam">The application.</param>
        /// <param name="versionParam">The version.</param>
        /// <param name="downloadUrlParam">The download URL.</param>
        /// <param name="infoUrlParam">The info URL.</param>
        public WebUpdateInfo(string applicationParam, string versionParam, string downloadUrlParam, string infoUrlParam)
        {
            this.application = applicationParam;
            this.version = versionParam;
            this.downloadUrl = downloadUrlParam;
            this.infoUrl = infoUrlParam;

            // Split always returns at least one element, so the major part is always parsed.
            // Missing parts stay 0, e.g. "5.2" gives 5.2.0.0. A part that is not an integer, e.g.
            // "2b", makes int.Parse throw FormatException, and a null version throws before any
            // part is parsed.
            var versionParts = this.version.Split('.');
            if (versionParts.Length >= 1)
            {
                this.major = int.Parse(versionParts[0]);
            }

            if (versionParts.Length >= 2)
            {
                this.minor = int.Parse(versionParts[1]);
            }

            if (versionParts.Length >= 3)
            {
                this.build = int.Parse(versionParts[2]);
            }

            if (versionParts.Length >= 4)
            {
                this.revision = int.Parse(versionParts[3]);
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public string Version
        {
            get { return this.version; }
        }

        /// <summary>
        /// Gets the download URL.
        /// </summary>
        public string DownloadUrl
        {
            get { return this.downloadUrl; }
        }

        /// <summary>
        /// Gets the info URL.
        /// </summary>
        public string InfoUrl
        {
            get { return this.infoUrl; }
        }

        /// <summary>
        /// Gets the build number of version number.
        /// </summary>
        public int Build
        {
            get { return this.build; }
        }

        /// <summary>
        /// Gets the major version number.
        /// </summary>
        public int Major
        {
            get { return this.major; }
        }

        /// <summary>
        /// Gets the minor version number.
        /// </summary>
        public int Minor
        {
            get { return this.minor; }
        }

        /// <summary>
        /// Gets the revision number.
        /// </summary>
        public int Revision
        {
            get { return this.revision; }
        }

        public string Application
        {
            get { return application; }
        }

        public int CompareTo(Version versionToCompare)
        {
            var result = this.major.CompareTo(versionToCompare.Major);
            if (result != 0)
            {
                return result;
            }

            result = this.minor.CompareTo(versionToCompare.Minor);
            if (result != 0)
            {
                return result;
            }

            result = this.build.CompareTo(versionToCompare.Build);
            if (result != 0)
            {
                return result;
            }

            result = this.revision.CompareTo(versionToCompare.Revision);
            return result;
        }
    }
}
