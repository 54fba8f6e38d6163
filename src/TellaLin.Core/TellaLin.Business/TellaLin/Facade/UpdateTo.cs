namespace TellaLin.Facade
{
    /// <summary>
    /// Database upgrade targets in ascending order. No member sets an explicit value, so each one's
    /// number is its position: Initial is 0, v190 is 1 and so on. Inserting or reordering members
    /// shifts every later number and breaks any comparison or stored value. New versions belong at
    /// the end.
    /// </summary>
    internal enum UpdateTo
    {
        #region predefined versions

        Initial,

        // 1.9.0.x
        v190,

        // 1.9.1.x
        v191,

        // 1.9.3.x
        v193,

        // 1.9.4.x
        v194,

        // 1.9.5.x
        v195,

        // 1.9.7.x
        v197,

        // 2.3.0.x
        v230,

        // 2.6.0.x
        v260,

        // 2.7.0.x
        v270,

        // 2.8.0.x
        v280,

        // 2.9.0.x
        v290,

        // 2.9.1.x
        v291,

        // 3.2.0.x
        v320,

        // 3.3.0.x
        v330,

        // 3.4.0.x
        v340,

        // 3.4.1.x
        v341,

        // 3.5.0.x
        v350,

        // 3.5.1.x
        v351,

        // 3.6.0.x
        v360,

        // 3.7.0.x
        v370,

        // 3.8.0.x
        v380,

        // 3.8.1.x
        v381,

        // 3.9.0.x
        v390,

        // 4.1.0.x
        v410,

        // 4.2.0.x
        v420,

        // 4.3.0.x
        v430,

        // 4.3.1.x
        v431,

        // 4.3.2.x
        v432,

        // 4.6.0.x
        v460,

        // 4.6.1.x
        v461,

        // 4.7.0.x
        v470,

        // 4.8.0.x
        v480,

        // 4.9.0.x
        v490,

        // 5.1.0.x
        v510,

        // 5.2.0.x
        v520,

        // 5.3.0.x
        v530,

        // 5.4.0.x
        v540,

        // 5.5.0.x
        v550,

        // 5.6.0.x
        v560,

        // 5.7.0.x
        v570,
        
        // 5.8.0.x
        v580,
        
        // 5.9.0.x
        v590,
        
        // 6.1.0.x
        v610,
        
        // 6.2.0.x
        v620,

        // 6.3.0.x
        v630

        #endregion
    }
}
