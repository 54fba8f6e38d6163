using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using TellaLin.MVVM.EventAggregation;
using Xunit;

namespace TellaLin.Tests.Wpf
{
	public class EventAggregatorTests
	{
		public class LogonRequest
		{
			public bool? Result { get; set; }
		}

		public class OtherMessage { }

		public class ViewModelHandler : IHandleMessage<LogonRequest>
		{
			public List<LogonRequest> Received { get; } = new List<LogonRequest>();
			public void Handle(LogonRequest message) { Received.Add(message); message.Result = true; }
		}

		public class FormHandler : Metro.Wpf.EventAggregation.IHandleMessage<LogonRequest>, IHandleMessage<OtherMessage>
		{
			public int Count { get; private set; }
			public int OtherCount { get; private set; }
			public void Handle(LogonRequest message) => Count++;
			public void Handle(OtherMessage message) => OtherCount++;
		}

		[Fact]
		public void PublishMessageReachesEachSubscriberOfItsTypeBeforeReturning()
		{
			var aggregator = new EventAggregator();
			var viewModel = new ViewModelHandler();
			var form = new FormHandler();
			aggregator.Subscribe(viewModel);
			aggregator.Subscribe(form);
			aggregator.Subscribe(form);

			var message = aggregator.PublishMessage(new LogonRequest());

			Assert.Equal(true, message.Result);
			Assert.Same(message, Assert.Single(viewModel.Received));
			Assert.Equal(1, form.Count);
			Assert.Equal(0, form.OtherCount);
		}

		[Fact]
		public void UnsubscribedHandlerGetsNoFurtherMessages()
		{
			Metro.Wpf.EventAggregation.IEventAggregator aggregator = new EventAggregator();
			var viewModel = new ViewModelHandler();
			var form = new FormHandler();
			aggregator.Subscribe(viewModel);
			aggregator.Subscribe(form);

			aggregator.Unsubscribe(viewModel);
			aggregator.PublishMessage(new LogonRequest());

			Assert.Empty(viewModel.Received);
			Assert.Equal(1, form.Count);
		}

		/// <summary>
		/// The main client's controller opens a window per message; each handler whose message carries a DialogResult
		/// stores the window's result on it, as its publisher reads it after publishing. The controller's WPF base does
		/// not load under Mono, so its handlers are read from the assembly.
		/// </summary>
		[Fact]
		public void ClientControllerStoresTheWindowResultOnEachMessageCarryingOne()
		{
			using (var pe = new PEReader(File.OpenRead(typeof(TelviLia.Controls.NavigationEvents.NavigateToEditMonthlySummary).Assembly.Location)))
			{
				var md = pe.GetMetadataReader();
				var setters = new HashSet<int>(md.MethodDefinitions.Where(h => md.GetString(md.GetMethodDefinition(h).Name) == "set_DialogResult").Select(h => MetadataTokens.GetToken(h))
					.Concat(md.MemberReferences.Where(h => md.GetString(md.GetMemberReference(h).Name) == "set_DialogResult").Select(h => MetadataTokens.GetToken(h))));
				var controller = md.TypeDefinitions.Select(md.GetTypeDefinition).Single(t => md.GetString(t.Name) == "TpClientController");
				var missing = new List<string>();
				foreach (var handler in controller.GetMethods().Select(md.GetMethodDefinition).Where(m => md.GetString(m.Name) == "Handle"))
				{
					var signature = md.GetBlobReader(handler.Signature);
					signature.ReadSignatureHeader();
					signature.ReadCompressedInteger();
					signature.ReadSignatureTypeCode();
					signature.ReadSignatureTypeCode();
					var handle = signature.ReadTypeHandle();
					var (space, type) = handle.Kind == HandleKind.TypeDefinition
						? (md.GetTypeDefinition((TypeDefinitionHandle)handle).Namespace, md.GetTypeDefinition((TypeDefinitionHandle)handle).Name)
						: (md.GetTypeReference((TypeReferenceHandle)handle).Namespace, md.GetTypeReference((TypeReferenceHandle)handle).Name);
					var name = md.GetString(space) + "." + md.GetString(type);
					var message = new[] { "TelviLia.Controls", "TpWpfCommonUI" }.Select(a => Type.GetType(name + ", " + a)).First(t => t != null);
					var il = pe.GetMethodBody(handler.RelativeVirtualAddress).GetILBytes();
					if (message.GetProperty("DialogResult")?.CanWrite == true && !Enumerable.Range(0, il.Length - 4).Any(i => (il[i] == 0x28 || il[i] == 0x6F) && setters.Contains(BitConverter.ToInt32(il, i + 1))))
					{
						missing.Add(name);
					}
				}

				Assert.Empty(missing);
			}
		}
	}
}
