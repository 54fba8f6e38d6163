/*
 * Holds the web-to-database mapping settings in an XML-serializable form, as a webDbMapping
 * element wrapping a mappings array of webToDb entries. The list constructor turns
 * ITpWebToDbMapping items into a concrete TpWebToDbMapping array through
 * ObjectHelper.CloneCollection. Each entry carries an id, a web password and a connection string
 * as XML attributes.
 */
namespace TellaLin.Dao.Settings
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Xml.Serialization;
	using PrilaVia.Utils;

	[Serializable]
	[XmlType("webDbMapping")]
	public class TpWebServerDbMapping
	{
		TpWebToDbMapping[] webToDbMapping;

		/// <summary>
		/// XmlSerializer needs this parameterless constructor; the array stays null until the
		/// WebToDbMapping setter assigns it.
		/// </summary>
		public TpWebServerDbMapping()
		{
		}

		/// <summary>
		/// A null or empty list is passed straight to ObjectHelper.CloneCollection, so its
		/// behaviour decides the result.
		/// </summary>
		public TpWebServerDbMapping(List<ITpWebToDbMapping> mappings)
		{
			webToDbMapping = ObjectHelper.CloneCollection<TpWebToDbMapping, ITpWebToDbMapping>(mappings)
				             .ToArray();
		}

		[XmlArray("mappings")]
		public TpWebToDbMapping[] WebToDbMapping
		{
			get
			{
				return webToDbMapping;
			}
			set
			{
				webToDbMapping = value;
			}
		}
	}

	[Serializable]
	[XmlType("webToDb")]
	public class TpWebToDbMapping : ITpWebToDbMapping
	{
		string webId;
		string webPwd;
		string hashedWebPwd;
		string connectionString;
		
		[XmlAttribute("id")]
		public string WebId
		{
			get
			{
				return webId;
			}
			set
			{
				webId = value;
			}
		}

		[XmlAttribute("webPwd")]
		[DefaultValue("")]
		public string WebPwd
		{
			get
			{
				return webPwd;
			}
			set
			{
				webPwd = value;
			}
		}

		/// <summary>
		/// XmlIgnore keeps the hashed password out of the XML, so after deserialization it is null
		/// until code sets it.
		/// </summary>
		[XmlIgnore]
		public string HashedWebPwd
		{
			get
			{
				return hashedWebPwd;
			}
			set
			{
				hashedWebPwd = value;
			}
		}

		[XmlAttribute("connection")]
		public string ConnectionString
		{
			get
			{
				return connectionString;
			}
			set
			{
				connectionString = value;
			}
		}
	}
}
