using System;
using System.Linq;
using System.ServiceModel;
using Ninject.Activation;
using Ninject.Parameters;

namespace TellaLin.Core.Wcf.Client.WCF.Channel
{
	/// <summary>
	/// Creates a duplex WCF client of type T; the callback instance comes with the request as the
	/// constructor argument "callbackInstance".
	/// </summary>
	public class WcfCallbackServiceProvider<T, TCallback> : WcfServiceProvider<T> where T : ICommunicationObject
	{
		public WcfCallbackServiceProvider(string endpointConfigurationName, Func<string> url) : base(endpointConfigurationName, url)
		{
		}

		protected override T CreateInstance(IContext context)
		{
			var callback = context.Parameters.OfType<ConstructorArgument>().First(p => p.Name == "callbackInstance").GetValue(context, null);
			var address = new EndpointAddress(Url());
			var binding = address.Uri.Scheme == Uri.UriSchemeNetPipe ? CreateBinding(address.Uri) : new WSDualHttpBinding { MaxReceivedMessageSize = int.MaxValue };
			return (T)Activator.CreateInstance(typeof(T), new InstanceContext(callback), binding, address);
		}
	}
}
