/*
 * Shows how many projects, common tasks and customers were pulled and hands them on to the
 * synchronise step. InitializePage keeps the navigation message as InitializationData and, unless
 * the page is defective, copies the three list sizes into bindable properties. NextStep later maps
 * those same kept lists to DTOs and publishes the next navigation message, so InitializePage must
 * have received data before NextStep runs.
 */
using System.Linq;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Synchronize.Mappings;
using TellaLin.Synchronize.NavigationEvents;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.Synchronize.ViewModels
{
    public class ValidatePulledProjectsViewModel : TpAssistantViewModel
    {
        public ValidatePulledProjectsViewModel(IClientRegistry clientRegistry)
            : base(clientRegistry)
        {
        }

        /// <summary>
        /// IsNextStepEnabled is computed and has no setter, so it is registered to be announced
        /// again whenever IsDefective or IsLoading changes.
        /// </summary>
        public override void Initialize()
        {
            AddPropertyChangedNotification(() => IsDefective, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // A null payload leaves InitializationData and the counts as they were.
            if (extraData == null)
                return;

            InitializationData = (NavigateToValidatePulledProjectsPage) extraData;

            // A defective page still keeps the data, but its counts are not filled in.
            if (IsDefective)
                return;

            ProjectCount = InitializationData.Projects.Count;
            CommonTaskCount = InitializationData.CommonTasks.Count;
            CustomersCount = InitializationData.Customers.Count;
        }

        #region Properties

        private NavigateToValidatePulledProjectsPage InitializationData { get; set; }

        public int ProjectCount
        {
            get { return GetPropertyValue(() => ProjectCount); }
            set { SetPropertyValue(() => ProjectCount, value); }
        }

        public int CommonTaskCount
        {
            get { return GetPropertyValue(() => CommonTaskCount); }
            set { SetPropertyValue(() => CommonTaskCount, value); }
        }

        public int CustomersCount
        {
            get { return GetPropertyValue(() => CustomersCount); }
            set { SetPropertyValue(() => CustomersCount, value); }
        }

        #endregion

        #region Commands

        public override bool IsNextStepEnabled => !IsDefective && !IsLoading;

        public override bool IsPreviousStepEnabled => true;

        /// <summary>
        /// Each project, common task and customer is mapped to its DTO and sent, with the access
        /// code and email address, to the synchronise projects page.
        /// </summary>
        public override void NextStep()
        {
            EventAggregator.PublishMessage(
                new NavigateToSynchronizeProjectsPage(InitializationData.AccessCode,
                    InitializationData.EmailAdress,
                    InitializationData.Projects
                        .Select(p => p.ToProjectDto())
                        .ToList(),
                    InitializationData.CommonTasks
                        .Select(t => t.ToTaskDto())
                        .ToList(),
                    InitializationData.Customers
                        .Select(c => c.ToCustomerDto())
                        .ToList()));
        }

        #endregion
    }
}
