/*
 * Hides or removes member-editing columns according to the signed-in user's permissions, and keeps
 * both member lists current. The constructor subscribes the window to the shared event aggregator,
 * so each UpdateMembers message refreshes the assigned and available lists. The finalizer
 * unsubscribes it. The permission checks run before the base OnInitialized call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.TelviLia.Controls.Events;

namespace TellaLin.TelviLia.Controls.Windows
{
    /// <summary>
    /// Interaction logic for EditProjectWindow.xaml
    /// </summary>
    public partial class EditProjectWindow : TpWindow, IHandleMessage<UpdateMembers>
    {
        public EditProjectWindow()
        {
            InitializeComponent();
            // Registering here makes Handle receive UpdateMembers messages published anywhere
            // through the aggregator.
            Kernel.Instance.EventAggregator.Subscribe(this);
        }

        ~EditProjectWindow()
        {
            Kernel.Instance.EventAggregator.Unsubscribe(this);
        }

        protected override void OnInitialized(EventArgs e)
        {
            if (!TpClientServiceLocator.Authentication.Permissions.Contains("projects@manage"))
            {
                // Setting the width to zero collapses the column visually rather than removing it
                // from the layout.
                AvailableColumn.Width = new GridLength(0);
            }

#pragma warning disable 612
            if (!TpClientServiceLocator.Authentication.Permissions.Contains("projectsMonetary@access"))
            {
                // This removes the column from this window instance only, so no price per hour is
                // shown to that user.
                AssignedMembersView.Columns.Remove(PricePerHour);
            }
#pragma warning restore 612

            base.OnInitialized(e);
        }

        public void Handle(UpdateMembers message)
        {
            // Refresh regenerates each list's view from its current items.
            AssignedMembers.Items.Refresh();
            AvailableMembers.Items.Refresh();
        }
    }
}
