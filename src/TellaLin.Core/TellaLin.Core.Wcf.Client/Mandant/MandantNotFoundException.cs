/*
 * Exception raised when no tenant entry matches a URL or a customer token. The unmatched value is
 * formatted into the message and kept in RequestAuthority.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Module.Infrastructure.Core;


namespace TellaLin.Core.Wcf.Client.Mandant
{
	[Serializable]
	public class MandantNotFoundException : TellaLinException
	{
		public MandantNotFoundException(string requestAuthority)
			: base(string.Format(CoreStrings.MandantNotFoundException, requestAuthority))
		{
			RequestAuthority = requestAuthority;
		}

		public MandantNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public string RequestAuthority { get; }
	}
}
