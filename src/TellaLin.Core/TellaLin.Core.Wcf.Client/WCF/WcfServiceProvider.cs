using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ninject.Activation;

namespace TellaLin.Core.Wcf.Client.WCF
{
	/// <summary>
	/// Creates a WCF client of type T for the address the url function returns at creation time;
	/// the binding follows the address scheme (net.pipe, https, http). Without a url the client
	/// is built from its parameterless constructor, i.e. from the endpoint configuration.
	/// </summary>
	public class WcfServiceProvider<T> : Provider<T> where T : ICommunicationObject
	{
		public WcfServiceProvider()
		{
		}

		public WcfServiceProvider(string endpointConfigurationName, Func<string> url)
		{
			EndpointConfigurationName = endpointConfigurationName;
			Url = url;
		}

		public string EndpointConfigurationName { get; }

		protected Func<string> Url { get; }

		protected override T CreateInstance(IContext context)
		{
			if (Url == null)
			{
				return (T)Activator.CreateInstance(typeof(T));
			}
			var address = new EndpointAddress(Url());
			return (T)Activator.CreateInstance(typeof(T), CreateBinding(address.Uri), address);
		}

		/// <summary>
		/// Large message quotas; the send timeout stays WCF's minute: under Mono a new client's first call
		/// builds its serializers within the timed send, which alone took 2.5 to 5 s.
		/// </summary>
		public static Binding CreateBinding(Uri address)
		{
			if (address.Scheme == Uri.UriSchemeNetPipe)
			{
				return new NetNamedPipeBinding { MaxReceivedMessageSize = int.MaxValue };
			}
			var binding = new BasicHttpBinding(address.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
			{
				MaxReceivedMessageSize = int.MaxValue,
				SendTimeout = TimeSpan.FromSeconds(60)
			};
			binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
			binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
			return binding;
		}
	}
}
