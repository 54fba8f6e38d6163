/*
 * Maps a WebId to a database ConnectionString and carries both a WebPwd and a HashedWebPwd string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using PrilaVia.Utils;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Contract of TpWebToDbMapping.
    /// </summary>
    public interface ITpWebToDbMapping
    {
        string WebId { get; set; }
        string WebPwd { get; set; }
        string HashedWebPwd { get; set; }
        string ConnectionString { get; set; }
    }
}
