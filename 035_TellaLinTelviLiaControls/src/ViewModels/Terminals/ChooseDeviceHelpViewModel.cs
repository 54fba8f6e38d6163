/*
 * Backs an assistant page where the user picks a terminal model and then steps through a series of
 * help pages for that model. Initialize fills the device list and selects its first entry.
 * InitializePage takes the authentication from the navigation payload. NextStep publishes the
 * first help-page message; that message carries a callback which publishes the next page, and so
 * on, giving six pages per device. Initialize must run before NextStep so that SelectedDevice is
 * set, and InitializePage must receive a NavigateToChooseDeviceHelp payload for Authentication to
 * be passed along.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Enums;
using TellaLin.TelviLia.Controls.NavigationEvents.Terminals;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Extensions.Entities;

namespace TellaLin.TelviLia.Controls.ViewModels.Terminals
{
    /// <summary>
    /// Inherits IsLoading, EventAggregator and the GetPropertyValue/SetPropertyValue storage from
    /// TpAssistantViewModel, and overrides its step-navigation members.
    /// </summary>
    public class ChooseDeviceHelpViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Rebuilds the device list on each call and resets the selection to the first entry, so
        /// any earlier choice is discarded.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Offers only six device types; each entry pairs a display resource with the enum
            // value used by NextStep. The Evo35 entry maps to DeviceType.Evo35Window. Types such
            // as Stm32 or Adms are not listed, so the user cannot pick them here.
            Devices =
                new ObservableCollection<Resource<DeviceType>>
                {
                    new Resource<DeviceType>(TerminalView.Evo28, DeviceType.Evo28),
                    new Resource<DeviceType>(TerminalView.Evo35, DeviceType.Evo35Window),
                    new Resource<DeviceType>(TerminalView.Evo43, DeviceType.Evo43),
                    new Resource<DeviceType>(TerminalView.MasterIV, DeviceType.MasterIV),
                    new Resource<DeviceType>(TerminalView.Basic, DeviceType.Basic),
                    new Resource<DeviceType>(TerminalView.AEMaster4, DeviceType.AEMaster4),
                };

            // First() would throw on an empty list, but the list above always holds six items.
            // Assigning through the property also copies the value into DeviceType, so both start
            // as Evo28.
            SelectedDevice = Devices.First();
        }
        /// <summary>
        /// Reads the navigation payload for this page. Only a NavigateToChooseDeviceHelp payload
        /// updates Authentication.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // The as-cast yields null for a null payload or one of any other type, rather than
            // throwing.
            var extraDataTyped = extraData as NavigateToChooseDeviceHelp;

            // On a missing or mismatched payload Authentication keeps its previous value, which is
            // null if it was never assigned. That value is then forwarded into every help-page
            // message.
            if (extraDataTyped == null)
                return;

            Authentication = extraDataTyped.Authentication;
        }

        /// <summary>
        /// Both step buttons stay disabled while the inherited IsLoading flag is true.
        /// </summary>
        public override bool IsNextStepEnabled => IsLoading == false;
        public override bool IsPreviousStepEnabled => IsLoading == false;

        /// <summary>
        /// Assigned only in InitializePage; NextStep passes it unchanged to each help page.
        /// </summary>
        public TpAuthentication Authentication { get; private set; }

        /// <summary>
        /// Each NavigateToDeviceHelp message carries an image pack URI, a title resource, a text
        /// resource and, for the first five pages, a callback. Publishing a page does not publish
        /// the next one. The next page is published only when its receiver invokes that callback,
        /// so the pages appear one at a time. The sixth message has no callback, which ends the
        /// chain. Titles always come from the Evo28StepNTitle resources, whatever the device.
        /// </summary>
        public override void NextStep()
        {
            // Depends on Initialize having set SelectedDevice. The switch uses the selected
            // entry's enum value, not the separate DeviceType property.
            switch (SelectedDevice.Value)
            {
                // MasterIV uses the PZEMaster step images. Steps 1, 4 and 5 use PZE-specific
                // texts, steps 2, 3 and 6 use Evo28 texts, and the last page shows the PZEMasterIV
                // image.
                case DeviceType.MasterIV:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication,
                    "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step1.jpg", TerminalView.Evo28Step1Title, TerminalView.PZEStep1, () =>
                    {
                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg", TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg", TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                            {
                                EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg", TerminalView.Evo28Step4Title, TerminalView.PZEStep4, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg", TerminalView.Evo28Step5Title, TerminalView.PZEStep5, () =>
                                    {
                                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMasterIV.png", TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                    }));
                                }));
                            }));
                        }));
                    }));
                    break;
                // AEMaster4 repeats the MasterIV sequence. Only the step 1 image comes from the
                // AEMaster folder, and the last page shows the AEMasterIV image instead.
                case DeviceType.AEMaster4:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/AEMaster/Step1.jpg", TerminalView.Evo28Step1Title, TerminalView.PZEStep1, () =>
                    {
                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg", TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg", TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                            {
                                EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg", TerminalView.Evo28Step4Title, TerminalView.PZEStep4, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg", TerminalView.Evo28Step5Title, TerminalView.PZEStep5, () =>
                                    {
                                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/AEMasterIV.png", TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                    }));
                                }));
                            }));
                        }));
                    }));
                    break;
                // Evo35Window reuses every Evo2.8 step image and Evo28 text. Only the final
                // overview image, Evo3.5.png, differs from the Evo28 case.
                case DeviceType.Evo35Window:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step1.jpg", TerminalView.Evo28Step1Title, TerminalView.Evo28Step1, () =>
                    {
                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step2.jpg", TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step3.jpg", TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                            {
                                EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step4.jpg", TerminalView.Evo28Step4Title, TerminalView.Evo28Step4, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step5.jpg", TerminalView.Evo28Step5Title, TerminalView.Evo28Step5, () =>
                                    {
                                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo3.5.png", TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                    }));
                                }));
                            }));
                        }));
                    }));
                    break;
                // Evo28 pairs the Evo2.8 folder images with the Evo28 texts, ending on the
                // Evo2.8.png image.
                case DeviceType.Evo28:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step1.jpg", TerminalView.Evo28Step1Title, TerminalView.Evo28Step1, () =>
                    {
                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step2.jpg", TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step3.jpg", TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                            {
                                EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step4.jpg", TerminalView.Evo28Step4Title, TerminalView.Evo28Step4, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8/Step5.jpg", TerminalView.Evo28Step5Title, TerminalView.Evo28Step5, () =>
                                    {
                                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo2.8.png", TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                    }));
                                }));
                            }));
                        }));
                    }));
                    break;
                // Evo43 uses .png step images from the Evo4.3 folder. Step 1 has its own
                // Evo43Step1 text, and the remaining steps share the Evo28 texts.
                case DeviceType.Evo43:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step1.png", TerminalView.Evo28Step1Title, TerminalView.Evo43Step1, () =>
                    {
                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step2.png", TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step3.png", TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                            {
                                EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step4.png", TerminalView.Evo28Step4Title, TerminalView.Evo28Step4, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3/Step5.png", TerminalView.Evo28Step5Title, TerminalView.Evo28Step5, () =>
                                    {
                                        EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/Evo4.3.png", TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                    }));
                                }));
                            }));
                        }));
                    }));
                    break;
                // These types publish nothing, so NextStep returns without navigating. They are
                // absent from Devices, so they are reached only if SelectedDevice is set to an
                // entry built elsewhere.
                case DeviceType.Stm32:
                case DeviceType.Adms:
                case DeviceType.Sikumi:
                case DeviceType.TokimekiWatch:
                case DeviceType.AiphoneIX:
                    break;
                // Basic follows the PZEMaster sequence with a Basic-specific first image and a
                // PZEMasterBasic final image. Unlike MasterIV, step 4 uses the Evo28Step4 text
                // rather than PZEStep4.
                case DeviceType.Basic:
                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step1Basic.jpg",
                        TerminalView.Evo28Step1Title, TerminalView.PZEStep1, () =>
                        {
                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step2.jpg",
                                TerminalView.Evo28Step2Title, TerminalView.Evo28Step2, () =>
                                {
                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step3.jpg",
                                        TerminalView.Evo28Step3Title, TerminalView.Evo28Step3, () =>
                                        {
                                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step4.jpg",
                                                TerminalView.Evo28Step4Title, TerminalView.Evo28Step4, () =>
                                                {
                                                    EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMaster/Step5.jpg",
                                                        TerminalView.Evo28Step5Title, TerminalView.PZEStep5, () =>
                                                        {
                                                            EventAggregator.PublishMessage(new NavigateToDeviceHelp(Authentication, "pack://application:,,,/TpDatafoxComponents;component/Images/PZEMasterBasic.png",
                                                                TerminalView.Evo28Step6Title, TerminalView.Evo28Step6));
                                                        }));
                                                }));
                                        }));
                                }));
                        }));
                    break;
                // Any enum value not handled above, for example one added to DeviceType later,
                // throws here instead of silently doing nothing.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Storage and change notification are handled by the inherited helpers, which identify the
        /// property through the lambda passed to them.
        /// </summary>
        public ObservableCollection<Resource<DeviceType>> Devices { get => GetPropertyValue(() => Devices); set => SetPropertyValue(() => Devices, value); }
        /// <summary>
        /// DeviceType is refreshed only when SetPropertyValue returns true, so it follows
        /// assignments made through this setter. The link runs one way: assigning DeviceType
        /// directly leaves SelectedDevice and the NextStep branch unchanged.
        /// </summary>
        public Resource<DeviceType> SelectedDevice { get => GetPropertyValue(() => SelectedDevice); set { if (SetPropertyValue(() => SelectedDevice, value)) DeviceType = SelectedDevice.Value; } }  
        /// <summary>
        /// Mirrors the selected entry's enum value for bindings. NextStep does not read it.
        /// </summary>
        public DeviceType DeviceType { get => GetPropertyValue(() => DeviceType); set => SetPropertyValue(() => DeviceType, value); }
    }
}
