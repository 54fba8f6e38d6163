/*
 * Gives a PageLink subtype whose font family is set to "SegoeMDL2" when it is built, plus a static
 * table of one-character strings. The characters are meant to be shown in that font. Each property
 * returns a literal written as a \x escape, and the comment above it repeats the escape's
 * hexadecimal code.
 */
using System;

namespace TellaLin.Wpf.Common.UI.Entities
{
    /// <summary>
    /// Every static property takes four hex digits after \x, so C# reads each one as a single
    /// UTF-16 character; "\xE7EE" has length 1.
    /// </summary>
    public class SegoePageLink : PageLink
    {
        /// <summary>
        /// Takes no arguments and does no work beyond the font assignment below.
        /// </summary>
        public SegoePageLink()
        {
            // The assignment sits in the constructor, so each new instance starts with this family
            // before any other code touches it.
            this.FontFamily = "SegoeMDL2";
        }

        //E7EE

        public static String OtherUser { get { return "\xE7EE"; } }
        //E713
        public static String Settings { get { return "\xE713"; } }
        //E8C4
        public static String ShowBcc { get { return "\xE8C4"; } }
        //E774
        public static String Globe { get { return "\xE774"; } }
        //E121
        public static String Clock { get { return "\xE121"; } }
        //E13D
        public static String Contact { get { return "\xE13D"; } }
        //E716
        public static String People { get { return "\xE716"; } }
        //E191
        public static String StopSlideShow { get { return "\xE191"; } }
        //EC06
        public static String CityNext { get { return "\xEC06"; } }
        //E912
        public static String Manage { get { return "\xE912"; } }
        //E8B8
        public static String WebCam { get { return "\xE8B8"; } }
        //E730
        public static String ReportHacked { get { return "\xE730"; } }
        //E787
        public static String Calendar { get { return "\xE787"; } }
        //E133
        public static String Bullets { get { return "\xE133"; } }
        //E16C
        public static String Attach { get { return "\xE16C"; } }
        //E128
        public static String World { get { return "\xE128"; } }
        //E9D2
        public static String AreaChart { get { return "\xE9D2"; } }
        //E8CF
        public static String ContactPresence { get { return "\xE8CF"; } }
        //E8CC
        public static String MobileTablet { get { return "\xE8CC"; } }
        //E8BF
        public static String CalendarDay { get { return "\xE8BF"; } }
        //E8C6
        public static String Cut { get { return "\xE8C6"; } }
        //EB95
        public static String Certificate { get { return "\xEB95"; } }
        //EC25
        public static String PersonalFolder { get { return "\xEC25"; } }
        //E779
        public static String ContactInfo { get { return "\xE779"; } }
        //E8BC
        public static String ShowResults { get { return "\xE8BC"; } }
    }
}
