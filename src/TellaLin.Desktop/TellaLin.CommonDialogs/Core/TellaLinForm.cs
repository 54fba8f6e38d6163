namespace TellaLin.CommonDialogs.Core
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows.Forms;
    using PrilaVia.Utils.IoC;
    using TellaLin.Business.Client;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.LicensingService;
    using TellaLin.Enums.Core;
    using TellaLin.Locale;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using TellaLin.Module.Infrastructure.LicensingService;
    using TellaLin.TelviLia.Controls.Core;
    using TellaLin.Utils;
    using TellaLin.Wpf.Common.UI.Configuration;

    /// <summary>
    /// Base dialog window. It restores and saves its position around load and close, and its title
    /// shows the connection name and licensing state for the current product line.
    /// </summary>
    public class TellaLinForm : LocalizedForm
    {
        /// <summary>
        /// The licensing service.
        /// </summary>
        private readonly Func<LicensingServiceDelegate> licensingService;

        /// <summary>
        /// The client registry.
        /// </summary>
        private readonly Func<IClientRegistry> clientRegistry;

        /// <summary>
        /// The components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLinForm" /> class.
        /// </summary>
        public TellaLinForm()
        {
            InitializeComponent();
            // Both factories resolve from the container on every access, not once here, so each
            // read of ClientRegistry or LicensingService gets whatever the kernel returns at that
            // moment.
            this.licensingService = () => IoC.Kernel.Get<LicensingServiceDelegate>();
            this.clientRegistry = () => IoC.Kernel.Get<IClientRegistry>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLinForm" /> class.
        /// </summary>
        /// <param name="localizationSource">The localization source.</param>
        public TellaLinForm(string localizationSource)
            : base(localizationSource)
        {
            InitializeComponent();
            // Same lazy resolution as the parameterless constructor; the two constructors must
            // stay in step.
            this.licensingService = () => IoC.Kernel.Get<LicensingServiceDelegate>();
            this.clientRegistry = () => IoC.Kernel.Get<IClientRegistry>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TellaLinForm" /> class on a connection.
        /// </summary>
        public TellaLinForm(ITellaLinConnection connection, string localizationSource = null)
            : this(localizationSource)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// Gets or sets the connection the form works on.
        /// </summary>
        public ITellaLinConnection Connection { get; set; }

        /// <summary>
        /// Gets the client registry.
        /// </summary>
        protected IClientRegistry ClientRegistry
        {
            get { return this.clientRegistry(); }
        }

        /// <summary>
        /// Gets the license service.
        /// </summary>
        protected LicensingServiceDelegate LicensingService
        {
            get { return this.licensingService(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected .
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Called when [load].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnLoad(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // Skipped in the designer, where the client GUI provider is not available.
            ClientFactory.TelviLiaProvider.RestoreFormPositioning(this);
        }

        /// <summary>
        /// Called when window is closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }

            // Position is saved on every close, so the next OnLoad of the same form restores it.
            ClientFactory.TelviLiaProvider.SaveFormPositioning(this);
        }

        /// <summary>
        /// Sets the application label.
        /// </summary>
        public void SetApplicationLabel()
        {
            // Built outside the try so that the catch block can still use its display name for the
            // fallback label.
            var connection = new TellaLinConnection(IoC.Kernel.Get<IConnectionProvider>().GetDefaultConnection());

            try
            {
                if (this.IsConnected && ApplicationHelper.Principal.HasValue)
                {
                    var dtoAuth = new TpAuthentication(TpClientServiceLocator.Authentication)
                    {
                        Identity = string.Empty
                    };

                    var success = false;
                    var error = string.Empty;
                    TpFault fault = null;

                    // Stays None unless the licensing call below assigns a result.
                    LicensingState licensingState = LicensingState.None;

                    // The call runs through delegates, so success, error, fault and licensingState
                    // are only set by the closures inside it.
                    this.LicensingService.Invoke(
                        s =>
                            {
                                success = StaticServiceCallHelper.SecuredWebCall(
                                    s as ICommunicationObject,
                                    out error,
                                    () =>
                                        {
                                            int daysLeft;
                                            string appKey;
                                            // Days left and app key are returned by the service
                                            // but not used for the label.
                                            licensingState = s.GetLicensingState(out fault, dtoAuth, ClientFactory.ClientApplicationKeys, out daysLeft, out appKey);
                                        });
                            });
                    // A failed call becomes a FaultException, which the catch below turns into a
                    // label with LicensingState.None.
                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref error))
                    {
                        throw new FaultException(error);
                    }

                    ApplicationHelper.SetApplicationLabel(this, connection.DisplayName, licensingState, this.ClientRegistry.ProductLine);
                }
                else
                {
                    ApplicationHelper.SetApplicationLabel(this, connection.DisplayName, LicensingState.None, this.ClientRegistry.ProductLine);
                }
            }
            catch (FaultException fex)
            {
                IoC.TechLogService.LogException(this.GetType(), fex);
                ApplicationHelper.SetApplicationLabel(this, connection.DisplayName, LicensingState.None, this.ClientRegistry.ProductLine);
            }
        }


        /// <summary>
        /// Determines whether [is tellalin pro] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        /// <c>true</c> if [is tellalin pro] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTellaLinPro(object sender)
        {
            return this.ClientRegistry.ProductLine == ProductLine.TellaLinPro;
        }

        /// <summary>
        /// Determines whether [is tellalin ten] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        /// <c>true</c> if [is tellalin ten] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTellaLinTen(object sender)
        {
            return this.ClientRegistry.ProductLine == ProductLine.TellaLinTen;
        }

        /// <summary>
        /// Determines whether [is tellalin multi user] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        /// <c>true</c> if [is tellalin multi user] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTellaLinMultiUser(object sender)
        {
            // Every product line except the single-user one counts as multi-user, so this is
            // always the exact opposite of IsTellaLinSingleUser.
            return this.ClientRegistry.ProductLine != ProductLine.TellaLinFirmaSingleUser;
        }

        /// <summary>
        /// Determines whether [is tellalin single user] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        /// <c>true</c> if [is tellalin single user] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTellaLinSingleUser(object sender)
        {
            return this.ClientRegistry.ProductLine == ProductLine.TellaLinFirmaSingleUser;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TellaLinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "TellaLinForm";
            this.Text = "TellaLinForm";
            this.Load += this.OnLoad;
            this.FormClosed += this.OnClosed;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
