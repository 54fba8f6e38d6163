/*
 * Checks that EventAggregator delivers a published message to each subscriber with a handler for
 * its type before PublishMessage returns, once per subscriber even after a double subscription,
 * and not to an unsubscribed handler. FormHandler handles LogonRequest through the Metro handler
 * interface and OtherMessage through the aggregator's own, so the counts show the Metro interface
 * is dispatched as well.
 */
using System.Collections.Generic;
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
			/// <summary>
			/// Setting Result lets the test see that this handler ran before PublishMessage
			/// returned.
			/// </summary>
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
			// Subscribing the same form twice still yields a single delivery, as the count of 1
			// below shows.
			aggregator.Subscribe(form);

			var message = aggregator.PublishMessage(new LogonRequest());

			// PublishMessage hands back the instance that was published, with the handler's Result
			// already on it.
			Assert.Equal(true, message.Result);
			Assert.Same(message, Assert.Single(viewModel.Received));
			Assert.Equal(1, form.Count);
			Assert.Equal(0, form.OtherCount);
		}

		[Fact]
		public void UnsubscribedHandlerGetsNoFurtherMessages()
		{
			// Typed as the Metro interface, which shows the aggregator serves callers of that
			// interface too.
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
	}
}
