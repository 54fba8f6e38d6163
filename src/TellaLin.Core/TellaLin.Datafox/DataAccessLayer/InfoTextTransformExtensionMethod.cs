/*
 * Expands information texts into device records, producing one Infotext for each wrapped line of
 * text and each target transponder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.DataAccessLayer
{
    public static class InfoTextTransformExtensionMethod
    {   
        public const int COLUMNWIDTH = 34;
        /// <summary>
        /// Important maps to 'I'; Common and any other type map to 'C'.
        /// </summary>
        private static Infotext MapToDeviceInfoText(string transponderId, string infotext, InfoType infoType)
        {
            switch (infoType)
            {
                case InfoType.Common:
                    return new Infotext('C', transponderId, infotext);
                case InfoType.Important:
                    return new Infotext('I', transponderId, infotext);
                default:
                    return new Infotext('C', transponderId, infotext);
            }
        }
        /// <summary>
        /// A text valid for all goes to every transponder, in the order given. Otherwise the
        /// transponders are joined to info.Users on UserId and sorted by TransponderId, so a user
        /// listed twice repeats that transponder. Example: a text that wraps to two lines and three
        /// matching transponders gives six entries.
        /// </summary>
        public static List<Infotext> ToDeviceInfoText(this List<IInfotext> infotext, List<ITransponder> transponders)
        {
            if (transponders == null)
                throw new ArgumentNullException(nameof(transponders), "Transponders should not be null");

            var result = new List<Infotext>();

            // Prepareting information text of devices
            foreach (IInfotext info in infotext)
            {
                var infoTransponders = info.UserContext == ValidFor.ValidForAll
                    ? transponders
                    : transponders
                        .Join(info.Users, tr => tr.UserId, u => u.UserId, (tr, u) => tr).OrderBy(t => t.TransponderId).ToList();

                foreach (ITransponder transponder in infoTransponders)
                {
                    // Split infotext for devices
                    string[] lines = StringHelper.WordWrap(info.Text, COLUMNWIDTH)
                        .Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None);

                    result.AddRange(lines.Select(textline => MapToDeviceInfoText(transponder.TransponderId,
                        textline, info.InfoType)));
                }
            }

            return result;
        }
    }
}
