using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Definiert das ViewModel für <see cref="CreateWorkmodelView"/>.
    /// </summary>
    public class CreateWorkmodelViewModel : TellaLin.Wpf.Common.UI.Core.TpViewModelBase
    {
        private NavigateToCreateWorkmodel CreateModel { get; set; }

        /// <summary>
        /// Initialisiert diese Instanz
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // MultipleStaffMembers is derived from StaffMembers, so its change notice must be
            // raised whenever StaffMembers changes.
            this.AddPropertyChangedNotification(() => StaffMembers, () => MultipleStaffMembers);
        }

        /// <inheritdoc />
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Other payloads leave all fields at their defaults and CreateModel null.
            if (extraData is NavigateToCreateWorkmodel m)
            {
                NewModelDate = m.ValidSince;
                // IsShortTimeWork is set before WeeklyWorkhours so the incoming hours win over the
                // zeroing its setter does.
                IsShortTimeWork = m.IsShortTimeWork;
                WeeklyWorkdays = m.WeeklyWorkdays;
                WeeklyWorkhours = m.WeeklyWorkhours;
                BeginOfWork = m.BeginOfWork;
                StaffMembers = m.StaffMembers;
                BeginOfCoreTime = m.BeginOfCoreTime;
                EndOfCoreTime = m.EndOfCoreTime;
                // CreateModel is kept so OK can write the edited values back into the same
                // navigation message.
                CreateModel = m;
            }
        }

        #region Properties

        /// <summary>
        /// Holt oder setzt den Beginn.
        /// </summary>
        public TimeSpan BeginOfWork
        {
            get { return GetPropertyValue(() => BeginOfWork); }
            set { SetPropertyValue(() => BeginOfWork, value); }
        }

        /// <summary>
        /// Holt oder setzt den Kernzeitbeginn.
        /// </summary>
        public DateTime? BeginOfCoreTime
        {
            get { return GetPropertyValue(() => BeginOfCoreTime); }
            set { SetPropertyValue(() => BeginOfCoreTime, value); }
        }

        /// <summary>
        /// Holt oder setzt das Kernzeitende.
        /// </summary>
        public DateTime? EndOfCoreTime
        {
            get { return GetPropertyValue(() => EndOfCoreTime); }
            set { SetPropertyValue(() => EndOfCoreTime, value); }
        }

        /// <summary>
        /// Holt oder setzt das Datum ab dem die Regel gültig wird.
        /// </summary>
        public DateTime NewModelDate
        {
            get { return GetPropertyValue(() => NewModelDate); }
            set { SetPropertyValue(() => NewModelDate, value); }
        }

        /// <summary>
        /// Holt oder setzt die Gruppe nur für Kurzzeit auf oder zu.
        /// </summary>
        public bool IsShortTimeWork
        {
            get { return GetPropertyValue(() => IsShortTimeWork); }
            set
            {
                // Only a real change to true clears the hours; setting true again keeps any hours
                // typed in since.
                if (SetPropertyValue(() => IsShortTimeWork, value))
                {
                    if (value)
                    {
                        WeeklyWorkhours = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Holt oder setzt die wöchentlichen Arbeitstage.
        /// </summary>
        public int WeeklyWorkdays
        {
            get { return GetPropertyValue(() => WeeklyWorkdays); }
            set { SetPropertyValue(() => WeeklyWorkdays, value); }
        }

        /// <summary>
        /// Holt oder setzt die wöchentlichen Arbeitsstunden.
        /// </summary>
        public double WeeklyWorkhours
        {
            get { return GetPropertyValue(() => WeeklyWorkhours); }
            set { SetPropertyValue(() => WeeklyWorkhours, value); }
        }

        /// <summary>
        /// Holt oder setzt die ausgewählten Nutzer die dem Arbeitsmodell zugeordnet werden.
        /// </summary>
        public List<UserLogonDto> StaffMembers
        {
            get => GetPropertyValue(() => StaffMembers);
            set => SetPropertyValue(() => StaffMembers, value);
        }

        /// <summary>
        /// Holt, ob Nutzer ausgewählt sind.
        /// </summary>
        public bool MultipleStaffMembers
        {
            // True as soon as at least one user is selected; null counts as none.
            get => StaffMembers?.Any() ?? false;
        }
        #endregion

        #region Commands
        /// <inheritdoc />
        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

            // Values go back into the navigation message so the caller reads them after the dialog
            // closes; StaffMembers is not written back.
            CreateModel.IsShortTimeWork = this.IsShortTimeWork;
            CreateModel.ValidSince = this.NewModelDate;
            CreateModel.WeeklyWorkdays = this.WeeklyWorkdays;
            CreateModel.WeeklyWorkhours = this.WeeklyWorkhours;
            CreateModel.BeginOfWork = this.BeginOfWork;
            CreateModel.BeginOfCoreTime = this.BeginOfCoreTime;
            CreateModel.EndOfCoreTime = this.EndOfCoreTime;

            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
        #endregion
    }
}
