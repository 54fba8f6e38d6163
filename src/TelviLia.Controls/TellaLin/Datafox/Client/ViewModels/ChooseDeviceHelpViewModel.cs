/*
 * Backs an assistant page where the user picks a terminal model from a fixed list and then steps
 * through a chain of illustrated help pages for it. Initialize fills the list and preselects its
 * first entry, InitializePage takes the Authentication from the incoming navigation message, and
 * the SelectedDevice setter keeps DeviceType in step with the choice. NextStep publishes the first
 * NavigateToDeviceHelp message for the chosen device. Each message carries a callback that
 * publishes the next page, so six pages are reached one after another without the view model
 * keeping any step counter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.Enums;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Datafox.Client.ViewModels
{
    /// <summary>
    /// Assistant page whose Next button starts the help chain for the selected terminal; the
    /// Previous and Next buttons are gated only on IsLoading.
    /// </summary>
    public class ChooseDeviceHelpViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Builds the device list and sets the default selection; base.Initialize runs first,
        /// before any property here is set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Each Resource pairs a TerminalView display text with the DeviceType that NextStep
            // switches on. The Evo35 entry maps to DeviceType.WebService and the Evo43 entry to
            // DeviceType.M400s, so those enum values, not the display names, pick the help chain.
            Devices = new ObservableCollection<Resource<DeviceType>>
            {
                new Resource<DeviceType>(TerminalView.Evo28,DeviceType.Evo),
                new Resource<DeviceType>(TerminalView.Evo35,DeviceType.WebService),
                new Resource<DeviceType>(TerminalView.Evo43,DeviceType.M400s),
                new Resource<DeviceType>(TerminalView.MasterIV,DeviceType.MasterIV),
                new Resource<DeviceType>(TerminalView.Basic,DeviceType.BasicWithRelayOut),
                new Resource<DeviceType>(TerminalView.AEMaster4,DeviceType.AEMaster)

            };

            // Devices must be filled before this line, because First throws on an empty
            // collection. Going through the setter also sets DeviceType, here to Evo, when
            // SetPropertyValue reports a change.
            SelectedDevice = Devices.First();
        }

        /// <summary>
        /// Called with the navigation payload for this page; only a NavigateToChooseDeviceHelp
        /// payload is used.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // On null or any other payload type the method returns early and Authentication keeps
            // its earlier value.
            if(!(extraData is NavigateToChooseDeviceHelp msg))
                return;

            // Stored so that every help page published from NextStep, including later pages run
            // from callbacks, gets the same authentication object.
            Authentication = msg.Authentication;
        }

        public ChooseDeviceHelpViewModel()
            : base()
        {
        }


        /// <summary>
        /// Options shown for selection; Initialize replaces the whole collection rather than adding
        /// to it.
        /// </summary>
        public ObservableCollection<Resource<DeviceType>> Devices
        {
            get => GetPropertyValue(() => Devices);
            set => SetPropertyValue(() => Devices, value);
        }

        /// <summary>
        /// Current choice; NextStep reads its Value, so it must not be null when Next is pressed.
        /// </summary>
        public Resource<DeviceType> SelectedDevice
        {
            get => GetPropertyValue(() => SelectedDevice);
            set
            {
                // DeviceType is copied only when SetPropertyValue returns true, so setting the
                // same resource again leaves DeviceType untouched.
                if (SetPropertyValue(() => SelectedDevice, value))
                    DeviceType = SelectedDevice.Value;
            }
        }

        /// <summary>
        /// Mirror of SelectedDevice.Value, kept in sync by the SelectedDevice setter; NextStep
        /// itself reads SelectedDevice, not this property.
        /// </summary>
        public DeviceType DeviceType
        {
            get => GetPropertyValue(() => DeviceType);
            set => SetPropertyValue(() => DeviceType, value);
        }

        public override bool IsNextStepEnabled => !IsLoading;

        public override bool IsPreviousStepEnabled => !IsLoading;

        /// <summary>
        /// Publishes page one of six for the chosen device. Each nested lambda is run later by
        /// whoever handles the message and publishes the following page. The sixth message passes
        /// no callback, which ends the chain.
        /// </summary>
        public override void NextStep()
        {
            // The lambdas read Authentication when they run, not when they are built, so a later
            // InitializePage call changes the value that later pages receive.
            switch (SelectedDevice.Value)
            {
                // Evo chain: images Step1 to Step5 from the Evo2.8 folder with the Evo28 titles
                // and texts, then the Evo2.8.png picture as page six.
                case DeviceType.Evo:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step1.jpg",
                        TerminalView.Evo28Step1Title, TerminalView.Evo28Step1,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step2.jpg",
                    TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step3.jpg",
                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step4.jpg",
                    TerminalView.Evo28Step4Title, TerminalView.Evo28Step4,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step5.jpg",
                    TerminalView.Evo28Step5Title, TerminalView.Evo28Step5,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8.png",
                    TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    // Without break, C# would reject the fall-through into the next case at
                    // compile time.
                    break;
                // WebService reuses the Evo2.8 step images and texts of the Evo case and differs
                // only in page six, which shows Evo3.5.png.
                case DeviceType.WebService:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step1.jpg",
                    TerminalView.Evo28Step1Title, TerminalView.Evo28Step1,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step2.jpg",
                    TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step3.jpg",
                    TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step4.jpg",
                    TerminalView.Evo28Step4Title, TerminalView.Evo28Step4,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step5.jpg",
                    TerminalView.Evo28Step5Title, TerminalView.Evo28Step5,
                    () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/Evo3.5.png",
                    TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    break;
                // M400s uses PNG step images from the Evo4.3 folder. Only page one uses the
                // Evo43Step1 text; pages two to six use the Evo28 texts and all titles are the
                // Evo28 ones.
                case DeviceType.M400s:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step1.png",
                        TerminalView.Evo28Step1Title, TerminalView.Evo43Step1,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step2.png",
                        TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step3.png",
                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                       
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                                      "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step4.png",
                                      TerminalView.Evo28Step4Title, TerminalView.Evo28Step4,
                                      () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                                      "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step5.png",
                                      TerminalView.Evo28Step5Title, TerminalView.Evo28Step5,
                                      () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                                      "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3.png",
                                      TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    break;
                // MasterIV uses the PZEMaster step images. Pages one, four and five show the
                // PZEStep texts, the other pages show Evo28 texts, and the final picture is
                // PZEMasterIV.png.
                case DeviceType.MasterIV:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step1.jpg",
                        TerminalView.Evo28Step1Title, TerminalView.PZEStep1,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg",
                        TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg",
                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg",
                        TerminalView.Evo28Step4Title, TerminalView.PZEStep4,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg",
                        TerminalView.Evo28Step5Title, TerminalView.PZEStep5,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                            "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMasterIV.png",
                            TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    break;


                // BasicWithRelayOut differs from MasterIV in three pages: page one shows
                // Step1Basic.jpg, page four shows the Evo28Step4 text instead of PZEStep4, and
                // page six shows PZEMasterBasic.png.
                case DeviceType.BasicWithRelayOut:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step1Basic.jpg",
                        TerminalView.Evo28Step1Title, TerminalView.PZEStep1,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg",
                        TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg",
                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg",
                        TerminalView.Evo28Step4Title, TerminalView.Evo28Step4,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg",
                        TerminalView.Evo28Step5Title, TerminalView.PZEStep5,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                            "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMasterBasic.png",
                            TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    break;

                // AEMaster takes page one's image from the AEMaster folder and pages two to five
                // from PZEMaster. It uses the same texts as MasterIV and ends with AEMasterIV.png.
                case DeviceType.AEMaster:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/AEMaster/Step1.jpg",
                        TerminalView.Evo28Step1Title, TerminalView.PZEStep1,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg",
                        TerminalView.Evo28Step2Title, TerminalView.Evo28Step2,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg",
                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg",
                        TerminalView.Evo28Step4Title, TerminalView.PZEStep4,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                        "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg",
                        TerminalView.Evo28Step5Title, TerminalView.PZEStep5,
                        () => EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                            "pack://application:,,,/TpDatafoxComponents;component/Images/AEMasterIV.png",
                            TerminalView.Evo28Step6Title, TerminalView.Evo28Step6))))))))))));
                    break;
                // Reached for any value other than the six handled above.
                default:
                    // A named DeviceType member without a case here ends the method with nothing
                    // published and no error.
                    if (Enum.IsDefined(typeof(DeviceType), SelectedDevice.Value))
                        return;
                    // Only an undefined numeric value, for example one cast from an integer
                    // outside the enum, ends here and throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
