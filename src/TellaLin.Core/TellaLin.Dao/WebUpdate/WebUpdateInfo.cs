/*
 * Holds one update entry for an application: its name, its version string and two URLs, plus the
 * version split into numeric parts at construction. All fields are readonly and set only by the
 * constructor, so an instance never changes. CompareTo orders this version against a
 * System.Version part by part.
 */
using System;

namespace TellaLin.UIDataModel.WebUpdate
{
    [Serializable]
    public class WebUpdateInfo
    {
        private readonly string application;    // e.g. "TellaLin"

        private readonly string version;
        private readonly string downloadUrl;
        private readonly string infoUrl;

        private readonly int build;
        private readonly int major;
        private readonly int minor;
        private readonly int revision;

        public WebUpdateInfo(string applicationParam, string versionParam, string downloadUrlParam, string infoUrlParam)
        {
            application = applicationParam;
            version = versionParam;
            downloadUrl = downloadUrlParam;
            infoUrl = infoUrlParam;

            // The parts map in order to major, minor, build and revision, and missing parts stay
            // 0. Example: "2.1.5" gives 2, 1, 5, 0. A non-numeric part makes Int32.Parse throw,
            // and a null version throws on Split.
            string[] versionParts = version.Split('.');

            if (versionParts.Length >= 1)
            {
                major = Int32.Parse(versionParts[0]);
            }

            if (versionParts.Length >= 2)
            {
                minor = Int32.Parse(versionParts[1]);
            }

            if (versionParts.Length >= 3)
            {
                build = Int32.Parse(versionParts[2]);
            }

            if (versionParts.Length >= 4)
            {
                revision = Int32.Parse(versionParts[3]);
            }
        }


        public string Application
        {
            get { return application; }
        }

        public string Version
        {
            get { return version; }
        }

        public string DownloadUrl
        {
            get { return downloadUrl; }
        }

        public string InfoUrl
        {
            get { return infoUrl; }
        }

        public int Build
        {
            get { return build; }
        }

        public int Major
        {
            get { return major; }
        }

        public int Minor
        {
            get { return minor; }
        }

        public int Revision
        {
            get { return revision; }
        }


        /// <summary>
        /// Compares major, then minor, build and revision, and stops at the first difference; a
        /// negative result means this version is older. System.Version reports -1 for an undefined
        /// build or revision, so comparing 2.1.5 with Version(2,1) gives a positive result.
        /// </summary>
        public int CompareTo(Version versionToCompare)
        {
            int result = major.CompareTo(versionToCompare.Major);

            if (result == 0)
            {
                result = minor.CompareTo(versionToCompare.Minor);
            }

            if (result == 0)
            {
                result = build.CompareTo(versionToCompare.Build);
            }

            if (result == 0)
            {
                result = revision.CompareTo(versionToCompare.Revision);
            }

            return result;
        }
    }
}
