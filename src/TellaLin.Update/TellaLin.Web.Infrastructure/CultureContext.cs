/*
 * Scoped switch of the current thread's UI culture, restored on Dispose.
 */
using System;
using System.Globalization;
using System.Threading;

namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// This class changes the current threads culture during construction and reset the old one on dispose
    /// Should be used like this:
    /// using(new CultureContext("de-ch")) {..use culture ...}
    /// </summary>
    public class CultureContext : IDisposable
    {
        private readonly CultureInfo oldCultureInfo;
        public CultureContext(CultureInfo info)
        {
            oldCultureInfo = Thread.CurrentThread.CurrentUICulture;
            // Only CurrentUICulture changes, so CurrentCulture and with it number and date
            // formatting stay as they were.
            Thread.CurrentThread.CurrentUICulture = info;
        }

        public CultureContext(string info) : this(new CultureInfo(info))
        {

        }

        public void Dispose()
        {
            // Must run on the constructing thread, with nested contexts disposed innermost first,
            // or the wrong culture comes back.
            Thread.CurrentThread.CurrentUICulture = oldCultureInfo;
        }
    }
}
