/*
 * A WinForms control that shows the auto-archive settings and reports user actions only through
 * the parameterless events of IArchiveView, carrying no data. A listener reacts to those events by
 * reading or writing the properties, which map straight onto the controls. The three radio buttons
 * map one-to-one onto EAutoArchiveMode, and two pickers combine into one DateTime. The Set/Disable
 * methods let the listener gray out parts of the form to match the chosen mode or state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using XRite.Help;
using XRite.Utility;
using ATSIICore.Database.AutoArchive;

namespace DBat.AutoArchive
{
    public class UserControlArchive : UserControl, IArchiveView
    {
        #region Event declarations

        /// <summary>
        /// Called when the user changes the option to have no auto archiving.
        /// </summary>
        public event GenericEventHandler eAutoArchiveOffSelected;

        /// <summary>
        /// Called when the user elects to have auto archiving set up.
        /// </summary>
        public event GenericEventHandler eAutoArchiveSelected;

        /// <summary>
        /// Called when the user sets up auto archiving with the additional option to delete old
        /// sheets from the database.
        /// </summary>
        public event GenericEventHandler eAutoArchiveAndDeleteSheetsSelected;

        public event GenericEventHandler eArchiveOptionsSaved;

        public event GenericEventHandler eArchiveAndDeleteSheetsNow;

        public event GenericEventHandler eBrowseToArchiveFolder;

        public event GenericEventHandler eHelp;

        public event GenericEventHandler eCancel;

        #endregion Event declarations

        #region Control definitions

        private Label m_lblArchiveEvery;
        private RadioButton m_rdoAutoArchiveOn;
        private Label m_lblLastArchive;
        private Button m_btnCancel;
        private RadioButton m_rdoAutoArchiveOff;
        private GroupBox m_grpArchive;
        private Panel m_pnlArchiveOptions;
        private Button m_btnHelp;
        private TextBox m_txtLastArchiveDate;
        private Label m_lblArchiveEveryMonths;
        /// <summary>
        /// Backs CheckMonthlyFrequency; its minimum is 1.
        /// </summary>
        private NumericUpDown m_numArchiveEveryMonths;
        private Label m_lblJobsOlderThanMonths;
        private TextBox m_txtArchiveFolder;
        private Label m_lblArchiveFolder;
        private Label m_lblCurrentDateTimeNote;
        private Button m_btnSave;
        private Label m_lblStartArchiveDate;
        /// <summary>
        /// Supplies only the date part of NextArchiveCheckDateTime.
        /// </summary>
        private DateTimePicker m_startArchiveDate;
        /// <summary>
        /// Supplies only the time part of NextArchiveCheckDateTime; it is shown as a time with an
        /// up/down spinner.
        /// </summary>
        private DateTimePicker m_startArchiveTime;
        private RadioButton m_rdoAutoArchiveOnOptimizeSheets;
        private Button m_btnArchiveAndOptimize;
        private Panel m_pnlOptimizeSheetsOptions;
        private Label m_lblOptimizeSheetsOlderThan;
        /// <summary>
        /// Backs DeleteSheetAgeMonths; its minimum is 1.
        /// </summary>
        private NumericUpDown m_numSheetsOlderThanMonths;       
        private Button m_btnBrowse;
        private System.ComponentModel.Container components;

        #endregion Control Definitions
        
        public UserControlArchive()
        {
            // The designer sets the delete-sheets radio to Checked before wiring its
            // CheckedChanged handler, so no selected event fires during construction.
            InitializeComponent();
        }

        /*******************************************************************************
         * Clean up any resources being used.
         ******************************************************************************/
        protected override void Dispose(bool disposing)
        {
            // Only the explicit Dispose path, not a finalizer, releases the component container.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the resource file via ApplyResources; the code
        /// itself sets only minimums, formats and event wiring.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlArchive));
            this.m_grpArchive = new System.Windows.Forms.GroupBox();
            this.m_pnlArchiveOptions = new System.Windows.Forms.Panel();
            this.m_startArchiveTime = new System.Windows.Forms.DateTimePicker();
            this.m_pnlOptimizeSheetsOptions = new System.Windows.Forms.Panel();
            this.m_lblJobsOlderThanMonths = new System.Windows.Forms.Label();
            this.m_lblOptimizeSheetsOlderThan = new System.Windows.Forms.Label();
            this.m_numSheetsOlderThanMonths = new System.Windows.Forms.NumericUpDown();
            this.m_lblStartArchiveDate = new System.Windows.Forms.Label();
            this.m_lblArchiveEveryMonths = new System.Windows.Forms.Label();
            this.m_numArchiveEveryMonths = new System.Windows.Forms.NumericUpDown();
            this.m_lblArchiveEvery = new System.Windows.Forms.Label();
            this.m_startArchiveDate = new System.Windows.Forms.DateTimePicker();
            this.m_rdoAutoArchiveOff = new System.Windows.Forms.RadioButton();
            this.m_rdoAutoArchiveOnOptimizeSheets = new System.Windows.Forms.RadioButton();
            this.m_rdoAutoArchiveOn = new System.Windows.Forms.RadioButton();
            this.m_lblLastArchive = new System.Windows.Forms.Label();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnArchiveAndOptimize = new System.Windows.Forms.Button();
            this.m_btnHelp = new System.Windows.Forms.Button();
            this.m_txtLastArchiveDate = new System.Windows.Forms.TextBox();
            this.m_txtArchiveFolder = new System.Windows.Forms.TextBox();
            this.m_lblArchiveFolder = new System.Windows.Forms.Label();
            this.m_lblCurrentDateTimeNote = new System.Windows.Forms.Label();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_grpArchive.SuspendLayout();
            this.m_pnlArchiveOptions.SuspendLayout();
            this.m_pnlOptimizeSheetsOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSheetsOlderThanMonths)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numArchiveEveryMonths)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpArchive
            // 
            this.m_grpArchive.Controls.Add(this.m_pnlArchiveOptions);
            this.m_grpArchive.Controls.Add(this.m_rdoAutoArchiveOff);
            this.m_grpArchive.Controls.Add(this.m_rdoAutoArchiveOnOptimizeSheets);
            this.m_grpArchive.Controls.Add(this.m_rdoAutoArchiveOn);
            resources.ApplyResources(this.m_grpArchive, "m_grpArchive");
            this.m_grpArchive.Name = "m_grpArchive";
            this.m_grpArchive.TabStop = false;
            // 
            // m_pnlArchiveOptions
            // 
            this.m_pnlArchiveOptions.Controls.Add(this.m_startArchiveTime);
            this.m_pnlArchiveOptions.Controls.Add(this.m_pnlOptimizeSheetsOptions);
            this.m_pnlArchiveOptions.Controls.Add(this.m_lblStartArchiveDate);
            this.m_pnlArchiveOptions.Controls.Add(this.m_lblArchiveEveryMonths);
            this.m_pnlArchiveOptions.Controls.Add(this.m_numArchiveEveryMonths);
            this.m_pnlArchiveOptions.Controls.Add(this.m_lblArchiveEvery);
            this.m_pnlArchiveOptions.Controls.Add(this.m_startArchiveDate);
            resources.ApplyResources(this.m_pnlArchiveOptions, "m_pnlArchiveOptions");
            this.m_pnlArchiveOptions.Name = "m_pnlArchiveOptions";
            // 
            // m_startArchiveTime
            // 
            resources.ApplyResources(this.m_startArchiveTime, "m_startArchiveTime");
            this.m_startArchiveTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_startArchiveTime.Name = "m_startArchiveTime";
            this.m_startArchiveTime.ShowUpDown = true;

            // Panel with options to optimize sheets
            // 
            // m_pnlOptimizeSheetsOptions
            // 
            this.m_pnlOptimizeSheetsOptions.Controls.Add(this.m_lblJobsOlderThanMonths);
            this.m_pnlOptimizeSheetsOptions.Controls.Add(this.m_lblOptimizeSheetsOlderThan);
            this.m_pnlOptimizeSheetsOptions.Controls.Add(this.m_numSheetsOlderThanMonths);
            resources.ApplyResources(this.m_pnlOptimizeSheetsOptions, "m_pnlOptimizeSheetsOptions");
            this.m_pnlOptimizeSheetsOptions.Name = "m_pnlOptimizeSheetsOptions";
            // 
            // m_lblJobsOlderThanMonths
            // 
            resources.ApplyResources(this.m_lblJobsOlderThanMonths, "m_lblJobsOlderThanMonths");
            this.m_lblJobsOlderThanMonths.Name = "m_lblJobsOlderThanMonths";
            // 
            // m_lblOptimizeSheetsOlderThan
            // 
            resources.ApplyResources(this.m_lblOptimizeSheetsOlderThan, "m_lblOptimizeSheetsOlderThan");
            this.m_lblOptimizeSheetsOlderThan.Name = "m_lblOptimizeSheetsOlderThan";
            // 
            // m_numSheetsOlderThanMonths
            // 
            resources.ApplyResources(this.m_numSheetsOlderThanMonths, "m_numSheetsOlderThanMonths");
            this.m_numSheetsOlderThanMonths.Minimum = new System.Decimal(new int[] { 1, 0, 0, 0 });
            this.m_numSheetsOlderThanMonths.Name = "m_numSheetsOlderThanMonths";
            this.m_numSheetsOlderThanMonths.Value = new System.Decimal(new int[] { 1, 0, 0, 0 });
            this.m_numSheetsOlderThanMonths.Leave += new System.EventHandler(this.m_numJobsOlderThanMonths_Leave);

            // 
            // m_lblStartArchiveDate
            // 
            resources.ApplyResources(this.m_lblStartArchiveDate, "m_lblStartArchiveDate");
            this.m_lblStartArchiveDate.Name = "m_lblStartArchiveDate";
            // 
            // m_lblArchiveEveryMonths
            // 
            resources.ApplyResources(this.m_lblArchiveEveryMonths, "m_lblArchiveEveryMonths");
            this.m_lblArchiveEveryMonths.Name = "m_lblArchiveEveryMonths";
            // 
            // m_numArchiveEveryMonths
            // 
            resources.ApplyResources(this.m_numArchiveEveryMonths, "m_numArchiveEveryMonths");
            this.m_numArchiveEveryMonths.Minimum = new System.Decimal(new int[] { 1, 0, 0, 0 });
            this.m_numArchiveEveryMonths.Name = "m_numArchiveEveryMonths";
            this.m_numArchiveEveryMonths.Value = new System.Decimal(new int[] { 1, 0, 0, 0 });
            this.m_numArchiveEveryMonths.Leave += new System.EventHandler(this.m_numArchiveEveryMonths_Leave);
            // 
            // m_lblArchiveEvery
            // 
            resources.ApplyResources(this.m_lblArchiveEvery, "m_lblArchiveEvery");
            this.m_lblArchiveEvery.Name = "m_lblArchiveEvery";
            // 
            // m_startArchiveDate
            // 
            resources.ApplyResources(this.m_startArchiveDate, "m_startArchiveDate");
            this.m_startArchiveDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_startArchiveDate.Name = "m_startArchiveDate";
            // 
            // m_rdoAutoArchiveOff
            // 
            resources.ApplyResources(this.m_rdoAutoArchiveOff, "m_rdoAutoArchiveOff");
            this.m_rdoAutoArchiveOff.Name = "m_rdoAutoArchiveOff";
            this.m_rdoAutoArchiveOff.CheckedChanged += new System.EventHandler(this.m_rdoAutoArchiveOff_CheckedChanged);
            // 
            // m_rdoAutoArchiveOnOptimizeSheets
            // 
            this.m_rdoAutoArchiveOnOptimizeSheets.Checked = true;
            resources.ApplyResources(this.m_rdoAutoArchiveOnOptimizeSheets, "m_rdoAutoArchiveOnOptimizeSheets");
            this.m_rdoAutoArchiveOnOptimizeSheets.Name = "m_rdoAutoArchiveOnOptimizeSheets";
            this.m_rdoAutoArchiveOnOptimizeSheets.TabStop = true;
            this.m_rdoAutoArchiveOnOptimizeSheets.CheckedChanged += new System.EventHandler(this.m_rdoAutoArchiveOnOptimizeSheets_CheckedChanged);
            // 
            // m_rdoAutoArchiveOn
            // 
            resources.ApplyResources(this.m_rdoAutoArchiveOn, "m_rdoAutoArchiveOn");
            this.m_rdoAutoArchiveOn.Name = "m_rdoAutoArchiveOn";
            this.m_rdoAutoArchiveOn.CheckedChanged += new System.EventHandler(this.m_rdoAutoArchiveOn_CheckedChanged);
            // 
            // m_lblLastArchive
            // 
            this.m_lblLastArchive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.m_lblLastArchive, "m_lblLastArchive");
            this.m_lblLastArchive.Name = "m_lblLastArchive";
            // 
            // m_btnSave
            // 
            this.m_btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnSave, "m_btnSave");
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += OnCancelClicked;
            // 
            // m_btnArchiveAndOptimize
            // 
            resources.ApplyResources(this.m_btnArchiveAndOptimize, "m_btnArchiveAndOptimize");
            this.m_btnArchiveAndOptimize.Name = "m_btnArchiveAndOptimize";
            this.m_btnArchiveAndOptimize.Click += new System.EventHandler(this.m_btnArchiveAndOptimize_Click);
            // 
            // m_btnHelp
            // 
            resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Click += new System.EventHandler(this.m_btnHelp_Click);
            // 
            // m_txtLastArchiveDate
            // 
            resources.ApplyResources(this.m_txtLastArchiveDate, "m_txtLastArchiveDate");
            this.m_txtLastArchiveDate.Name = "m_txtLastArchiveDate";
            this.m_txtLastArchiveDate.ReadOnly = true;
            // 
            // m_txtArchiveFolder
            // 
            resources.ApplyResources(this.m_txtArchiveFolder, "m_txtArchiveFolder");
            this.m_txtArchiveFolder.Name = "m_txtArchiveFolder";
            this.m_txtArchiveFolder.ReadOnly = true;
            // 
            // m_lblArchiveFolder
            // 
            resources.ApplyResources(this.m_lblArchiveFolder, "m_lblArchiveFolder");
            this.m_lblArchiveFolder.Name = "m_lblArchiveFolder";
            // 
            // m_lblCurrentDateTimeNote
            // 
            resources.ApplyResources(this.m_lblCurrentDateTimeNote, "m_lblCurrentDateTimeNote");
            this.m_lblCurrentDateTimeNote.Name = "m_lblCurrentDateTimeNote";
            // 
            // m_btnBrowse
            // 
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // UserControlArchive
            // 
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_lblCurrentDateTimeNote);
            this.Controls.Add(this.m_txtArchiveFolder);
            this.Controls.Add(this.m_lblArchiveFolder);
            this.Controls.Add(this.m_txtLastArchiveDate);
            this.Controls.Add(this.m_btnHelp);
            this.Controls.Add(this.m_btnArchiveAndOptimize);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_lblLastArchive);
            this.Controls.Add(this.m_grpArchive);
            this.Name = "UserControlArchive";
            resources.ApplyResources(this, "$this");
            this.m_grpArchive.ResumeLayout(false);
            this.m_pnlArchiveOptions.ResumeLayout(false);
            this.m_pnlOptimizeSheetsOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSheetsOlderThanMonths)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numArchiveEveryMonths)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region IArchiveView members

        /// <summary>
        /// Disabling the outer panel also grays its child delete-sheets panel whatever its own
        /// Enabled flag. For example, (false, true) grays everything, while (true, false) enables
        /// the schedule but grays the sheet age.
        /// </summary>
        public void SetArchiveOptionsEnabled(bool isEnabled, bool areSheetsDeleted)
        {
            m_pnlArchiveOptions.Enabled = isEnabled;

            if (isEnabled)
            {
                m_pnlOptimizeSheetsOptions.Enabled = areSheetsDeleted;
            }
        }

        public void SetLastArchiveDateTime(string strLastArchiveDateTime)
        {
            m_txtLastArchiveDate.Text = strLastArchiveDateTime;
        }

        /// <summary>
        /// Grays the mode group, the last-archive display and Save. Browse, Cancel, Help and the
        /// archive-now button are left as they were.
        /// </summary>
        public void DisableAllArchiveInformation()
        {
            m_grpArchive.Enabled = false;
            m_lblLastArchive.Enabled = false;
            m_txtLastArchiveDate.Enabled = false;
            m_btnSave.Enabled = false;
        }

        public void DisableArchiveAndDeleteSheetsNow()
        {
            m_btnArchiveAndOptimize.Enabled = false;
        }

        /// <summary>
        /// Hidden from the property grid and from designer code generation, so the designer never
        /// reads or writes the radio state through this property.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EAutoArchiveMode AutoArchiveMode
        {
            get { return GetAutoArchiveMode(); }
            set { SetAutoArchiveMode(value); }
        }

        /// <summary>
        /// Radios in one group box check each other off, so at most one is checked and the order of
        /// the tests does not matter.
        /// </summary>
        private EAutoArchiveMode GetAutoArchiveMode()
        {
            if (m_rdoAutoArchiveOff.Checked)
                return EAutoArchiveMode.AutoArchiveOff;

            if (m_rdoAutoArchiveOn.Checked)
                return EAutoArchiveMode.AutoArchive;

            if (m_rdoAutoArchiveOnOptimizeSheets.Checked)
                return EAutoArchiveMode.AutoArchiveAndDeleteSheets;

            // Reached only if none of the three radios is checked.
            throw new Exception("Invalid radio button state.");
        }

        /// <summary>
        /// Checking a radio fires its CheckedChanged, so setting this property also raises the
        /// matching selected event. For example, AutoArchive raises eAutoArchiveSelected. If that
        /// radio is already checked, nothing changes and no event fires.
        /// </summary>
        private void SetAutoArchiveMode(EAutoArchiveMode autoArchiveMode)
        {
            switch (autoArchiveMode)
            {
                case EAutoArchiveMode.AutoArchiveOff:
                    m_rdoAutoArchiveOff.Checked = true;
                    break;

                case EAutoArchiveMode.AutoArchive:
                    m_rdoAutoArchiveOn.Checked = true;
                    break;

                case EAutoArchiveMode.AutoArchiveAndDeleteSheets:
                    m_rdoAutoArchiveOnOptimizeSheets.Checked = true;
                    break;

                default:
                    throw new ArgumentException("Invalid EAutoArchiveMode.");
            }
        }     

        /// <summary>
        /// Gets or sets the number of months that has to pass for sheets to be considered
        /// 'deletable' on the next auto archive run.
        /// </summary>
        /// <remarks>
        /// Normally, the user would not set this value from the code but rather let the
        /// UserControlArchive get the value from the NumericUpDown.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DeleteSheetAgeMonths
        {
            // Reading Value commits any typed text. Writing a value below the minimum of 1 or
            // above Maximum makes NumericUpDown throw ArgumentOutOfRangeException.
            get { return (int)m_numSheetsOlderThanMonths.Value; }
            set { m_numSheetsOlderThanMonths.Value = (decimal)value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CheckMonthlyFrequency
        {
            get { return (int)m_numArchiveEveryMonths.Value; }
            set { m_numArchiveEveryMonths.Value = (decimal)value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime NextArchiveCheckDateTime
        {
            get 
            { 
                // Takes the year, month and day from the date picker and the hour, minute and
                // second from the time picker. Milliseconds are dropped and the Kind is
                // Unspecified.
                return new DateTime(m_startArchiveDate.Value.Year, m_startArchiveDate.Value.Month, m_startArchiveDate.Value.Day,
                    m_startArchiveTime.Value.Hour, m_startArchiveTime.Value.Minute, m_startArchiveTime.Value.Second);
            }
            set 
            { 
                // Both pickers receive the full value, and each displays only its own part. A
                // value outside a picker's MinDate/MaxDate makes it throw.
                m_startArchiveDate.Value = value;
                m_startArchiveTime.Value = value;
            }
        }

        #endregion IArchiveView members

        #region Control event handlers

        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked, so
        /// the event is raised only when Off is the one now checked.
        /// </summary>
        private void m_rdoAutoArchiveOff_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_rdoAutoArchiveOff.Checked)
                FireAutoArchiveOffSelected();
        }

        /// <summary>
        /// The null check skips raising when nobody has subscribed.
        /// </summary>
        protected void FireAutoArchiveOffSelected()
        {
            if (eAutoArchiveOffSelected != null)
                eAutoArchiveOffSelected();
        }

        /// <summary>
        /// Raised only when this button is the one now checked, like the Off handler.
        /// </summary>
        private void m_rdoAutoArchiveOn_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_rdoAutoArchiveOn.Checked)
                FireAutoArchiveSelected();
        }

        protected void FireAutoArchiveSelected()
        {
            if (eAutoArchiveSelected != null)
                eAutoArchiveSelected();
        }

        /// <summary>
        /// Raised only when this button is the one now checked; it starts checked from the designer.
        /// </summary>
        private void m_rdoAutoArchiveOnOptimizeSheets_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_rdoAutoArchiveOnOptimizeSheets.Checked)
                FireAutoArchiveAndOptimizeSheetsSelected();
        }

        protected void FireAutoArchiveAndOptimizeSheetsSelected()
        {
            if (eAutoArchiveAndDeleteSheetsSelected != null)
                eAutoArchiveAndDeleteSheetsSelected();
        }

        /// <summary>
        /// Raises the event without checking the selected mode.
        /// </summary>
        private void m_btnArchiveAndOptimize_Click(object sender, System.EventArgs e)
        {
            FireArchiveAndOptimizeSheetsNow();
        }

        protected void FireArchiveAndOptimizeSheetsNow()
        {
            if (eArchiveAndDeleteSheetsNow != null)
                eArchiveAndDeleteSheetsNow();
        }

        /// <summary>
        /// Save also carries DialogResult.OK, which is passed to a hosting form when clicked.
        /// </summary>
        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            FireArchiveOptionsSaved();
        }

        protected void FireArchiveOptionsSaved()
        {
            if (eArchiveOptionsSaved != null)
                eArchiveOptionsSaved();
        }

        /// <summary>
        /// Reading Value validates the typed text and clamps it to the range, so typing 0
        /// redisplays as 1.
        /// </summary>
        private void m_numJobsOlderThanMonths_Leave(object sender, System.EventArgs e)
        {
            m_numSheetsOlderThanMonths.Text = m_numSheetsOlderThanMonths.Value.ToString();
        }

        private void m_numArchiveEveryMonths_Leave(object sender, System.EventArgs e)
        {
            // Same commit-and-redisplay as the sheet-age box.
            m_numArchiveEveryMonths.Text = m_numArchiveEveryMonths.Value.ToString();
        }

        private void m_btnHelp_Click(object sender, System.EventArgs e)
        {
            if (eHelp != null)
                eHelp();
        }

        /// <summary>
        /// The folder is kept here rather than read back from the read-only text box, so only the
        /// setter changes it.
        /// </summary>
        private string _archivePath;
        public string ArchivePath
        {
            get { return _archivePath; }
            set
            {
                _archivePath = value;
                m_txtArchiveFolder.Text = value;
            }
        }

        /// <summary>
        /// Clicked when the Browse button is clicked.
        /// </summary>
        /// <param name="sender">Object firing the event.</param>
        /// <param name="e">Event data.</param>
        private void m_btnBrowse_Click(object sender, System.EventArgs e)
        {
            // Raised with no path; the listener is expected to set ArchivePath with the chosen
            // folder.
            eBrowseToArchiveFolder?.Invoke();
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            // The Cancel button also carries DialogResult.Cancel for a hosting form.
            eCancel?.Invoke();
        }

        #endregion Control event handlers
    }
}
