/*
 * Main window: it gives its ContentFrame to the controller, subscribes to the event aggregator so
 * SetAnimationMode messages change the frame's animation, and opens the start page. The
 * subscription is removed in the finalizer.
 */
using System;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Synchronize.NavigationEvents;

namespace TellaLin.Synchronize
{
    /// <summary>
    /// Interaction logic for Synchronize.xaml
    /// </summary>
    public partial class Synchronize : IHandleMessage<SetAnimationMode>
    {


        public Synchronize()
        {
            InitializeComponent();

            Kernel.Instance.Controller.SetContentFrame(ContentFrame);
            Kernel.Instance.EventAggregator.Subscribe(this);
            
            ContentFrame.Navigate(new Uri("Pages/StartPage.xaml", UriKind.RelativeOrAbsolute));
        }

        ~Synchronize()
        {
            Kernel.Instance.EventAggregator.Unsubscribe(this);
        }


        /// <summary>
        /// Called for each published SetAnimationMode message because the constructor subscribed
        /// this window.
        /// </summary>
        public void Handle(SetAnimationMode message)
        {
            ContentFrame.AnimationMode = message.AnimationMode;
        }
    }
}
