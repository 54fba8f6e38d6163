/*
 * Shows one step of an update wizard that reports a newly found web update and decides where the
 * wizard goes next. On load it fills labels with the update type, the web version, the info link
 * and this assembly's version. When the wizard asks for the next step, it asks the licensing
 * service whether the license can be upgraded to the web version. If it can, an upgrade offer is
 * published first, and declining it keeps the wizard on this step. Otherwise the wizard moves on
 * to a download step for the same update info.
 */
using System;
using Drawing = System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Metro.Wpf.Controller;
using Controls = PrilaVia.Windows;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Core;
using PrilaVia.Utils.IoC;
using TellaLin.TelviLia.Controls.NavigationEvents;

namespace TellaLin.Flow.WebUpdate {
    public class WebUpdateFoundControl : Controls.AssistentControl {
        #region Private Fields

        private readonly WebUpdateInfo updateInfo;
        private readonly WebUpdateCheckEnum version;
        /// <summary>
        /// Holds a resolver rather than a service, so the kernel is asked only when
        /// LicensingService is read, not at construction.
        /// </summary>
        private readonly Func<LicensingServiceDelegate> licensingService;

        #endregion

        #region Constructor / Destructor
#pragma warning disable S1186 // Methods should not be empty
        public WebUpdateFoundControl() {
            InitializeComponent();

            licensingService = () => IoC.Kernel.Get<LicensingServiceDelegate>();
        }
#pragma warning restore S1186 // Methods should not be empty

        public WebUpdateFoundControl(WebUpdateInfo updateInfoParameter, WebUpdateCheckEnum versionParameter)
            : base("TpFlow") {
            updateInfo = updateInfoParameter;
            version = versionParameter;
            InitializeComponent();

            licensingService = () => IoC.Kernel.Get<LicensingServiceDelegate>();
        }

        /// <summary>
        /// Exposes the given <see cref="LicensingService"/>
        /// </summary>
        public LicensingServiceDelegate LicensingService
        {
            // Each read calls the resolver again, so every caller gets whatever the kernel returns
            // at that moment.
            get { return licensingService(); }
        }


        #endregion

        #region Event Handling

        private void OnLoad(object sender, EventArgs e) {
            // The parameterless constructor leaves updateInfo null, and the designer sets
            // DesignMode, so neither case touches the labels.
            if(updateInfo == null || DesignMode) { return; }

            // This local shadows the field: it is the assembly's version, while this.version is
            // the update check value passed to the constructor.
            var version = GetType().Assembly.GetName().Version;

            txtType.Text = Reader.GetRegisteredString(this, this.version);
            txtWebVersion.Text = updateInfo.Version;
            txtReleaseNotes.Text = updateInfo.InfoUrl;
            txtInstalledVersion.Text = version.ToString();
        }

        private void OnOpenInfoUrl(object sender, LinkLabelLinkClickedEventArgs e) {
            try {
				// Any failure starting the process goes to the catch and is shown to the user
				// instead of leaving the click handler.
				Process.Start("IExplore.exe", updateInfo.InfoUrl);
            } catch(Exception ex) {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        #endregion

        #region Methods

        private Controls.AssistentControl OnNextStep()
        {
            // Returning this keeps the wizard on the current step.
            if (updateInfo == null || DesignMode) { return this; }

            TpFault fault = null;
            string[] appKeys = TellaLin.Enums.Core.ProductLineHelper.ToApplicationKeys(IoC.Kernel.Get<IClientRegistry>().ProductLine);
            TpAuthentication authentication = TpClientServiceLocator.Authentication;
            // error starts empty and is filled by SecuredWebCall and then updated by EvaluateFault
            // through ref.
            string error = string.Empty;

            // Both flags start false, so if the inner callback never sets upgradeable, no upgrade
            // offer is made.
            bool webResult = false;
            bool upgradeable = false;
            LicensingService(service =>
            {
                webResult = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject,
                                                                    out error,
                                                                    () =>
                                                                    {
                                                                        upgradeable = service.IsLicenseUpgradeable(out fault, authentication, appKeys.ToList(), updateInfo.Version);
                                                                    });

            }, ClientSetting.Local, false);

            if(StaticServiceCallHelper.EvaluateFault(fault, webResult, ref error))
            {
                // The offer is only published when the fault check passes and the service reported
                // the license as upgradeable.
                if (upgradeable)
                {
                    NavigateToUpgradeOffer upgradeOfferevent = new NavigateToUpgradeOffer(authentication);
                    Kernel.Instance.EventAggregator.PublishMessage(upgradeOfferevent);
                    // A declined offer keeps the wizard on this step; an accepted one continues to
                    // the download.
                    if(!upgradeOfferevent.DialogResult)
                        return this;
                        
                }
                return new DownloadUpdateControl(updateInfo);
            }
            
            // When EvaluateFault returns false, the wizard still moves on to the download step
            // without any upgrade offer.
            return new DownloadUpdateControl(updateInfo);
        }

        #endregion

        #region Designer generated code

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides building the labels, this wires Load to OnLoad, the link click to OnOpenInfoUrl
        /// and DoNextStep to OnNextStep.
        /// </summary>
        private void InitializeComponent() {
            lblntroduction = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            txtWebVersion = new System.Windows.Forms.Label();
            lblWebVersion = new System.Windows.Forms.Label();
            txtInstalledVersion = new System.Windows.Forms.Label();
            lblInstalledVersion = new System.Windows.Forms.Label();
            lblType = new System.Windows.Forms.Label();
            txtType = new System.Windows.Forms.Label();
            lblReleaseNotes = new System.Windows.Forms.Label();
            txtReleaseNotes = new System.Windows.Forms.LinkLabel();
            SuspendLayout();
            // 
            // lblntroduction
            // 
            this.lblntroduction.AutoEllipsis = true;
            this.lblntroduction.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblntroduction.Location = new System.Drawing.Point(8, 16);
            this.lblntroduction.Name = "lblntroduction";
            this.lblntroduction.Size = new System.Drawing.Size(464, 53);
            this.lblntroduction.TabIndex = 9;
            this.lblntroduction.Text = "The automatic web update check found a new version of TellaLin. ";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 222);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = "Do you like to install it now?";
            // 
            // txtWebVersion
            // 
            this.txtWebVersion.AutoSize = true;
            this.txtWebVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtWebVersion.Location = new System.Drawing.Point(136, 100);
            this.txtWebVersion.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.txtWebVersion.Name = "txtWebVersion";
            this.txtWebVersion.Size = new System.Drawing.Size(43, 13);
            this.txtWebVersion.TabIndex = 12;
            this.txtWebVersion.Text = "x.x.x.x";
            // 
            // lblWebVersion
            // 
            this.lblWebVersion.AutoSize = true;
            this.lblWebVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblWebVersion.Location = new System.Drawing.Point(33, 100);
            this.lblWebVersion.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblWebVersion.Name = "lblWebVersion";
            this.lblWebVersion.Size = new System.Drawing.Size(68, 13);
            this.lblWebVersion.TabIndex = 13;
            this.lblWebVersion.Text = "Web Version";
            // 
            // txtInstalledVersion
            // 
            this.txtInstalledVersion.AutoSize = true;
            this.txtInstalledVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtInstalledVersion.Location = new System.Drawing.Point(136, 150);
            this.txtInstalledVersion.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.txtInstalledVersion.Name = "txtInstalledVersion";
            this.txtInstalledVersion.Size = new System.Drawing.Size(43, 13);
            this.txtInstalledVersion.TabIndex = 10;
            this.txtInstalledVersion.Text = "x.x.x.x";
            // 
            // lblInstalledVersion
            // 
            this.lblInstalledVersion.AutoSize = true;
            this.lblInstalledVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblInstalledVersion.Location = new System.Drawing.Point(33, 150);
            this.lblInstalledVersion.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblInstalledVersion.Name = "lblInstalledVersion";
            this.lblInstalledVersion.Size = new System.Drawing.Size(84, 13);
            this.lblInstalledVersion.TabIndex = 11;
            this.lblInstalledVersion.Text = "Installed Version";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblType.Location = new System.Drawing.Point(33, 75);
            this.lblType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(31, 13);
            this.lblType.TabIndex = 13;
            this.lblType.Text = "Type";
            // 
            // txtType
            // 
            this.txtType.AutoSize = true;
            this.txtType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtType.Location = new System.Drawing.Point(136, 75);
            this.txtType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(43, 13);
            this.txtType.TabIndex = 12;
            this.txtType.Text = "x.x.x.x";
            // 
            // lblReleaseNotes
            // 
            this.lblReleaseNotes.AutoSize = true;
            this.lblReleaseNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblReleaseNotes.Location = new System.Drawing.Point(33, 125);
            this.lblReleaseNotes.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblReleaseNotes.Name = "lblReleaseNotes";
            this.lblReleaseNotes.Size = new System.Drawing.Size(77, 13);
            this.lblReleaseNotes.TabIndex = 13;
            this.lblReleaseNotes.Text = "Release Notes";
            // 
            // txtReleaseNotes
            // 
            this.txtReleaseNotes.AutoSize = true;
            this.txtReleaseNotes.Location = new System.Drawing.Point(136, 125);
            this.txtReleaseNotes.Name = "txtReleaseNotes";
            this.txtReleaseNotes.Size = new System.Drawing.Size(123, 13);
            this.txtReleaseNotes.TabIndex = 14;
            this.txtReleaseNotes.TabStop = true;
            this.txtReleaseNotes.Text = "http://dev.vendor.example";
            this.txtReleaseNotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnOpenInfoUrl);
            // 
            // WebUpdateFoundControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtReleaseNotes);
            this.Controls.Add(this.txtType);
            this.Controls.Add(this.txtWebVersion);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblReleaseNotes);
            this.Controls.Add(this.lblWebVersion);
            this.Controls.Add(this.txtInstalledVersion);
            this.Controls.Add(this.lblInstalledVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblntroduction);
            this.Name = "WebUpdateFoundControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.DoNextStep += new PrilaVia.Windows.NextStepDelegate(this.OnNextStep);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Designer generated code

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose's null check skips it and only the
        /// base class disposes.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblntroduction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label txtWebVersion;
        private System.Windows.Forms.Label lblWebVersion;
        private System.Windows.Forms.Label txtInstalledVersion;
        private System.Windows.Forms.Label lblInstalledVersion;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label txtType;
        private System.Windows.Forms.Label lblReleaseNotes;
        private System.Windows.Forms.LinkLabel txtReleaseNotes;


    }
}
