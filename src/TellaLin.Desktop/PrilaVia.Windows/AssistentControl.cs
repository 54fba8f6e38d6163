/*
 * Defines one page of a step-by-step assistant hosted by AssistentDialog. The dialog drives the
 * page by calling InitControl, ShowControl, NextStep, Finish and Cancel, and each of these raises
 * the matching event if a handler is attached. Setting CanFinishAssistent or IsNextStepEnabled
 * raises a change event, which the dialog uses to enable its Finish and Next buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TellaLin.Locale;

namespace PrilaVia.Windows
{
    /// <summary>
    /// Handler type for DoNextStep. Returning the current page keeps it shown, returning another
    /// page advances to it, and returning null makes the dialog close with OK.
    /// </summary>
    public delegate AssistentControl NextStepDelegate();

    public class AssistentControl : LocalizedControl
    {

        #region Resources

        /// <summary>
        /// Resource keys. The name Title is the lookup key InitControl uses to fill StepName.
        /// </summary>
        private enum Resources
        {
            Title
        }

        #endregion

        #region members

        /// <summary>
        /// Backing delegates for the events below. Each public method checks its delegate for null,
        /// so an action with no handler attached does nothing.
        /// </summary>
        private NextStepDelegate doNextStep;
        private Action doCancel;
        private Action doShowControl;
        private Action doInitControl;
        private Action doFinish;
        private Action onCanFinishChanged;
        private Action isNextStepEnabledChanged;

        private bool canFinishAssistent;
        private string stepName;
        /// <summary>
        /// Starts true, so Next stays available unless the page turns it off.
        /// </summary>
        private bool isNextStepEnabled = true;

        #endregion

        #region events

        [Category("Assistent"), Browsable(true)]
        public event NextStepDelegate DoNextStep
        {
            add { doNextStep += value; }
            remove { doNextStep -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action DoCancel
        {
            add { doCancel += value; }
            remove { doCancel -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action DoShowControl
        {
            add { doShowControl += value; }
            remove { doShowControl -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action DoInitControl
        {
            add { doInitControl += value; }
            remove { doInitControl -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action DoFinish
        {
            add { doFinish += value; }
            remove { doFinish -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action OnCanFinishChanged
        {
            add { onCanFinishChanged += value; }
            remove { onCanFinishChanged -= value; }
        }

        [Category("Assistent"), Browsable(true)]
        public event Action IsNextStepEnabledChanged
        {
            add { isNextStepEnabledChanged += value; }
            remove { isNextStepEnabledChanged -= value; }
        }


        #endregion

        #region Properties

        #region [Category("Assistent"), Browsable(true)]

        /// <summary>
        /// Only adds the designer attributes; get and set pass straight through to the base class.
        /// </summary>
        [Category("Assistent"), Browsable(true)]
        public override string LocalizationSource
        {
            get
            {
                return base.LocalizationSource;
            }
            set
            {
                base.LocalizationSource = value;
            }
        }

        [Category("Assistent"), Browsable(true)]
        public string StepName { get { return stepName; } set { stepName = value; } }

        [Category("Assistent"), Browsable(true)]
        public bool CanFinishAssistent
        {
            get
            {
                return canFinishAssistent;
            }
            // Raises OnCanFinishChanged on every assignment, even when the value is unchanged, so
            // the dialog re-reads the flag each time.
            set
            {
                canFinishAssistent = value;
                if (onCanFinishChanged != null)
                    onCanFinishChanged();
            }
        }

        [Category("Assistent"), Browsable(true)]
        public bool IsNextStepEnabled
        {
            get
            {
                return isNextStepEnabled;
            }
            // Like CanFinishAssistent, this notifies on every assignment, and the dialog then
            // re-reads the flag to enable or disable Next.
            set
            {
                isNextStepEnabled = value;
                if (isNextStepEnabledChanged != null)
                {
                    isNextStepEnabledChanged();
                }
            }
        }

        #endregion

        #endregion

        #region Constructor

        public AssistentControl()
        {
            InitializeComponent();
        }

        public AssistentControl(string localizationSource)
            : base(localizationSource)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// The dialog calls this before every display of the page, including when the user goes
        /// back. It overwrites any earlier StepName with the string Reader returns for the key
        /// "Title". It then raises DoInitControl, so handlers may still change StepName before the
        /// dialog reads it.
        /// </summary>
        public void InitControl()
        {
            stepName = Reader.GetRegisteredString(this, Resources.Title.ToString());

            if (doInitControl != null)
            {
                doInitControl();
            }
        }

        /// <summary>
        /// With several handlers attached, the multicast call returns the last handler's result.
        /// With no handler it returns null, which the dialog treats as the end of the assistant.
        /// </summary>
        public AssistentControl NextStep()
        {
            return doNextStep == null
                ? null
                : doNextStep();
        }

        public void ShowControl()
        {
            if (doShowControl != null)
            {
                doShowControl();
            }
        }

        public void Finish()
        {
            if (doFinish != null)
            {
                doFinish();
            }
        }

        public void Cancel()
        {
            if (doCancel != null)
            {
                doCancel();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Default page size is 488 by 248, with the same background colour as AssistentDialog.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // AssistentControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            Name = "AssistentControl";
            Size = new Size(488, 248);
            ResumeLayout(false);
        }

        #endregion
    }
}
