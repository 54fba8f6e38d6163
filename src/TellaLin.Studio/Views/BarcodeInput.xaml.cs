/*
 * Code-behind for a barcode input control that moves keyboard focus to one of its fields when the
 * event aggregator delivers the matching focus message. The constructor subscribes the control and
 * the finalizer unsubscribes it, both only outside the Visual Studio designer. Each Handle
 * overload maps one empty message type to one named field.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using System.IO;
using System.Windows.Controls;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Studio.Events;
using WinForms = System.Windows.Forms;

namespace TellaLin.Studio.Views
{
    /// <summary>
    /// Interaction logic for BarcodeInput.xaml
    /// </summary>
    public partial class BarcodeInput : UserControl,
                                        IHandleMessage<FocusUserBarcode>,
                                        IHandleMessage<FocusProjectBarcode>,
                                        IHandleMessage<FocusTaskBarcode>,
                                        IHandleMessage<FocusCustomerBarcode>,
                                        IHandleMessage<FocusDescription>
    {
        #region Constructor

        /// <summary>
        /// Ctor of the class
        /// </summary>
        public BarcodeInput()
        {
            // Subscribing after InitializeComponent means the named fields exist before any focus
            // message can arrive.
            InitializeComponent();

            if (!IsDesignMode)
            {
                IoC.Kernel.Get<IEventAggregator>().Subscribe(this);
            }
        }

        /// <summary>
        /// Destructor of the class
        /// </summary>
        ~BarcodeInput()
        {
            // This runs only when the garbage collector finalizes the control. The same
            // design-mode check keeps the designer away from the IoC kernel.
            if (!IsDesignMode)
            {
                IoC.Kernel.Get<IEventAggregator>().Unsubscribe(this);
            }
        }

        public void Handle(FocusProjectBarcode message)
        {
            ProjectBarcode.Focus();
        }

        public void Handle(FocusTaskBarcode message)
        {
            TaskBarcode.Focus();
        }

        public void Handle(FocusCustomerBarcode message)
        {
            CustomerBarcode.Focus();
        }

        public void Handle(FocusUserBarcode message)
        {
            StaffMemberBarcode.Focus();
        }

        #endregion

        public void Handle(FocusDescription message)
        {
            Description.Focus();
        }

        /// <summary>
        /// Compares the running executable's name without extension to devenv, case-sensitively, so
        /// only that process counts as design mode.
        /// </summary>
        private bool IsDesignMode => Path.GetFileNameWithoutExtension(WinForms.Application.ExecutablePath).Equals("devenv");
    }
}
