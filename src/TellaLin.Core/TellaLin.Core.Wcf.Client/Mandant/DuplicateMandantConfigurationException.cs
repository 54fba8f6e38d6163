/*
 * Exception raised when a tenant entry would share its customer token or base URL with another
 * entry. The colliding value is formatted into the message and kept in RequestAuthority.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Module.Infrastructure.Core;


namespace TellaLin.Core.Wcf.Client.Mandant
{
	[Serializable]
	public class DuplicateMandantConfigurationException : TellaLinException
	{
		public DuplicateMandantConfigurationException(string requestAuthority)
			: base(string.Format(CoreStrings.DuplicateMandantConfigurationException, requestAuthority))
		{
			RequestAuthority = requestAuthority;
		}

		public DuplicateMandantConfigurationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public string RequestAuthority { get; }

	}
}
