using System;
using PrilaVia.Utils.Registry;

namespace TellaLin.Watcher.Entities
{
    /// <summary>Local display settings of the watcher window.</summary>
    public interface IRegWatcherSettings
    {
        bool Topmost { get; set; }

        bool ShowInTaskbar { get; set; }

        void Save();
    }

    /// <summary>The watcher's section of the TellaLin.ini; read once, written by <see cref="Save"/>.</summary>
    internal class RegWatcherSettings : RegistryBase, IRegWatcherSettings
    {
        public RegWatcherSettings()
            : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "NorneRex", true)
        {
            Topmost = GetBoolean("Topmost", true);
            ShowInTaskbar = GetBoolean("ShowInTaskbar", false);
        }

        public bool Topmost { get; set; }

        public bool ShowInTaskbar { get; set; }

        public void Save()
        {
            SetBoolean("Topmost", Topmost);
            SetBoolean("ShowInTaskbar", ShowInTaskbar);
        }
    }

    /// <summary>The desktop client's section of the TellaLin.ini, as the watcher sees it.</summary>
    public interface IRegClientSettings
    {
    }

    internal class RegClientSettings : RegistryBase, IRegClientSettings
    {
        public RegClientSettings()
            : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "TelviLia", true)
        {
        }
    }
}
