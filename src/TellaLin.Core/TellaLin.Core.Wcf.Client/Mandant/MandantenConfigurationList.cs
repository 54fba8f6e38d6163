/*
 * Root object of the JSON tenant file that MandantenConfigHandler parses and writes; the
 * constructor starts Configurations as an empty list.
 */
using System;
using System.Collections.Generic;

using PrilaVia.Utils;


namespace TellaLin.Core.Wcf.Client.Mandant
{
	//Konfigurationsdatei dbConnections.json
	[Serializable]
	public class MandantenConfigurationList
	{
		public MandantenConfigurationList()
		{
			this.Configurations = new List<MandantenConfiguration>();
		}

		public List<MandantenConfiguration> Configurations { get; set; }
	}
}
