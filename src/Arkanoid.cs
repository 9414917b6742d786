/*
 * Shows a window of global highscores per campaign and holds a small performance-counter timer.
 * Loading the form reads every campaign XML file into the combo box and a name-to-version table,
 * and selecting a campaign triggers the first fetch. Each selection clears the grid, disables the
 * controls and starts a worker thread that asks the highscore web service for that campaign. The
 * worker passes status text and rows to the UI thread through Invoke, then always ends with
 * DataGatheringComplete, which re-enables the controls and highlights the current user's row.
 * HiPerfTimer turns Kernel32 performance counter ticks into seconds.
 */
using System;

using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Xml.Serialization;


namespace Arkanoid {
    public class Highscores: Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Panel panelCampaign;
        private Splitter splitter1;
        private Panel panelHighscores;
        private DataGrid dgHighscores;
        private Label lblCampaign;
        public ComboBox cbCampaigns;
        private DataGridTableStyle HighscoreStyle;
        private DataGridTextBoxColumn PlayerStyle;
        private DataGridTextBoxColumn ScoreStyle;
        private DataGridTextBoxColumn DateStyle;
        private DataGridTextBoxColumn RankStyle;
        private Label lblConnecting;
        private System.Data.DataTable ScoreTable;
        private Button btnPlayNow;
        /// <summary>
        /// Maps each campaign name to its version, filled in Highscores_Load and read by the worker
        /// thread; Hashtable.Add throws if two campaign files share a name.
        /// </summary>
        private System.Collections.Hashtable campaignVersions;
        /// <summary>
        /// text and the visible field below are written by the worker thread and read only by
        /// Update_lblConnecting on the UI thread.
        /// </summary>
        private string mCampaignToSelect = "", text = "";
        private object mSelectedCampaign = null;
        private System.ComponentModel.Container components = null;
        private bool visible = false;
        private Cursor RememberedCursor;
        /// <summary>
        /// The 0-based grid row holding the configured user name, or -1 when that name is not in
        /// the list.
        /// </summary>
        private int PlayerInRow = -1;

        public Highscores() {
            InitializeComponent();
            InitializeCustom();
        }

        /// <summary>
        /// The name is matched against the combo box items in Highscores_Load, once the items
        /// exist.
        /// </summary>
        public Highscores(string campaignToSelect) {
            InitializeComponent();
            InitializeCustom();
            mCampaignToSelect = campaignToSelect;
        }


        protected override void Dispose(bool disposing) {
            if (disposing)
                if (components != null) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeCustom() {
            ScoreTable = new System.Data.DataTable("Highscores");

            ScoreTable.Columns.Add("Rank", typeof(string));
            ScoreTable.Columns.Add("Player", typeof(string));
            ScoreTable.Columns.Add("Score", typeof(int));
            ScoreTable.Columns.Add("Date", typeof(DateTime));
            // The grid is read-only: without this, Mono's DataGrid edits a new row that is not there.
            ScoreTable.DefaultView.AllowNew = false;

            dgHighscores.DataSource = ScoreTable;
        }


        #region Windows Form Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Highscores));
            this.panelCampaign = new System.Windows.Forms.Panel();
            this.btnPlayNow = new System.Windows.Forms.Button();
            this.cbCampaigns = new System.Windows.Forms.ComboBox();
            this.lblCampaign = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelHighscores = new System.Windows.Forms.Panel();
            this.lblConnecting = new System.Windows.Forms.Label();
            this.dgHighscores = new System.Windows.Forms.DataGrid();
            this.HighscoreStyle = new System.Windows.Forms.DataGridTableStyle();
            this.RankStyle = new System.Windows.Forms.DataGridTextBoxColumn();
            this.PlayerStyle = new System.Windows.Forms.DataGridTextBoxColumn();
            this.ScoreStyle = new System.Windows.Forms.DataGridTextBoxColumn();
            this.DateStyle = new System.Windows.Forms.DataGridTextBoxColumn();
            this.panelCampaign.SuspendLayout();
            this.panelHighscores.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgHighscores)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCampaign
            // 
            this.panelCampaign.Controls.Add(this.btnPlayNow);
            this.panelCampaign.Controls.Add(this.cbCampaigns);
            this.panelCampaign.Controls.Add(this.lblCampaign);
            this.panelCampaign.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCampaign.Location = new System.Drawing.Point(0, 0);
            this.panelCampaign.Name = "panelCampaign";
            this.panelCampaign.Size = new System.Drawing.Size(432, 48);
            this.panelCampaign.TabIndex = 0;
            // 
            // btnPlayNow
            // 
            this.btnPlayNow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPlayNow.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPlayNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnPlayNow.Location = new System.Drawing.Point(320, 11);
            this.btnPlayNow.Name = "btnPlayNow";
            this.btnPlayNow.Size = new System.Drawing.Size(96, 28);
            this.btnPlayNow.TabIndex = 2;
            this.btnPlayNow.Text = "Play Now!";
            // 
            // cbCampaigns
            // 
            this.cbCampaigns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCampaigns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCampaigns.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cbCampaigns.Location = new System.Drawing.Point(128, 11);
            this.cbCampaigns.Name = "cbCampaigns";
            this.cbCampaigns.Size = new System.Drawing.Size(176, 28);
            this.cbCampaigns.TabIndex = 1;
            this.cbCampaigns.SelectedIndexChanged += new System.EventHandler(this.cbCampaign_SelectedIndexChanged);
            // 
            // lblCampaign
            // 
            this.lblCampaign.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCampaign.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCampaign.Location = new System.Drawing.Point(24, 14);
            this.lblCampaign.Name = "lblCampaign";
            this.lblCampaign.Size = new System.Drawing.Size(228, 23);
            this.lblCampaign.TabIndex = 0;
            this.lblCampaign.Text = "Campaign";
            // 
            // splitter1
            // 
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 48);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(432, 1);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelHighscores
            // 
            this.panelHighscores.Controls.Add(this.lblConnecting);
            this.panelHighscores.Controls.Add(this.dgHighscores);
            this.panelHighscores.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHighscores.Location = new System.Drawing.Point(0, 49);
            this.panelHighscores.Name = "panelHighscores";
            this.panelHighscores.Size = new System.Drawing.Size(432, 222);
            this.panelHighscores.TabIndex = 2;
            // 
            // lblConnecting
            // 
            this.lblConnecting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConnecting.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.lblConnecting.Location = new System.Drawing.Point(80, 72);
            this.lblConnecting.Name = "lblConnecting";
            this.lblConnecting.Size = new System.Drawing.Size(268, 56);
            this.lblConnecting.TabIndex = 1;
            this.lblConnecting.Text = "Connecting to Global Highscore, please wait ...";
            this.lblConnecting.Visible = false;
            // 
            // dgHighscores
            // 
            this.dgHighscores.CaptionVisible = false;
            this.dgHighscores.DataMember = "";
            this.dgHighscores.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgHighscores.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgHighscores.Location = new System.Drawing.Point(0, 0);
            this.dgHighscores.Name = "dgHighscores";
            this.dgHighscores.ReadOnly = true;
            this.dgHighscores.RowHeadersVisible = false;
            this.dgHighscores.Size = new System.Drawing.Size(432, 222);
            this.dgHighscores.TabIndex = 0;
            this.dgHighscores.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.HighscoreStyle});
            this.dgHighscores.Resize += new System.EventHandler(this.dgHighscores_Resize);
            // 
            // HighscoreStyle
            // 
            this.HighscoreStyle.AlternatingBackColor = System.Drawing.SystemColors.Info;
            this.HighscoreStyle.DataGrid = this.dgHighscores;
            this.HighscoreStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.RankStyle,
            this.PlayerStyle,
            this.ScoreStyle,
            this.DateStyle});
            this.HighscoreStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.HighscoreStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.HighscoreStyle.MappingName = "Highscores";
            this.HighscoreStyle.ReadOnly = true;
            this.HighscoreStyle.RowHeadersVisible = false;
            // 
            // RankStyle
            // 
            this.RankStyle.Format = "";
            this.RankStyle.FormatInfo = null;
            this.RankStyle.HeaderText = "Rank";
            this.RankStyle.MappingName = "Rank";
            this.RankStyle.NullText = "";
            this.RankStyle.ReadOnly = true;
            this.RankStyle.Width = 75;
            // 
            // PlayerStyle
            // 
            this.PlayerStyle.Format = "";
            this.PlayerStyle.FormatInfo = null;
            this.PlayerStyle.HeaderText = "Player";
            this.PlayerStyle.MappingName = "Player";
            this.PlayerStyle.NullText = "";
            this.PlayerStyle.ReadOnly = true;
            this.PlayerStyle.Width = 75;
            // 
            // ScoreStyle
            // 
            this.ScoreStyle.Format = "";
            this.ScoreStyle.FormatInfo = null;
            this.ScoreStyle.HeaderText = "Score";
            this.ScoreStyle.MappingName = "Score";
            this.ScoreStyle.NullText = "";
            this.ScoreStyle.ReadOnly = true;
            this.ScoreStyle.Width = 75;
            // 
            // DateStyle
            // 
            this.DateStyle.Format = "";
            this.DateStyle.FormatInfo = null;
            this.DateStyle.HeaderText = "Date";
            this.DateStyle.MappingName = "Date";
            this.DateStyle.NullText = "";
            this.DateStyle.ReadOnly = true;
            this.DateStyle.Width = 75;
            // 
            // Highscores
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(432, 271);
            this.Controls.Add(this.panelHighscores);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelCampaign);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(340, 305);
            this.Name = "Highscores";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Highscores";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Highscores_Load);
            this.panelCampaign.ResumeLayout(false);
            this.panelHighscores.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgHighscores)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Setting SelectedItem or SelectedIndex here fires cbCampaign_SelectedIndexChanged, which
        /// starts the first fetch; with no campaign files nothing is selected and no fetch starts.
        /// </summary>
        private void Highscores_Load(object sender, System.EventArgs e) {
            string[] campaigns = Directory.GetFiles(Globals.CampaignsBasePath, "*.xml");
            campaignVersions = new Hashtable();
            for (int i = 0; i < campaigns.Length; i++) {
                Campaign camp = Campaign.LoadFromFile(campaigns[i]);
                cbCampaigns.Items.Add(camp.Name);
                campaignVersions.Add(camp.Name, camp.CampaignVersion);
            }
            if (!mCampaignToSelect.Equals("")) {
                cbCampaigns.SelectedItem = mCampaignToSelect;
            } else {
                if (cbCampaigns.Items.Count > 0)
                    cbCampaigns.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and copies the shared text and visible fields onto
        /// the label.
        /// </summary>
        private void Update_lblConnecting() {
            lblConnecting.Text = text;
            lblConnecting.Visible = visible;
        }

        /// <summary>
        /// Undoes BeginLoadData, SuspendLayout and the wait cursor from
        /// cbCampaign_SelectedIndexChanged. Columns are sized after the rows arrive because the row
        /// count decides whether the vertical scroll bar shows.
        /// </summary>
        private void DataGatheringComplete() {
            ScoreTable.EndLoadData();
            ((CurrencyManager)BindingContext[ScoreTable]).Refresh();
            dgHighscores.ResumeLayout();
            Cursor = RememberedCursor;
            cbCampaigns.Enabled = true;
            btnPlayNow.Enabled = true;
            SetBestSizeForColumns();
            if (PlayerInRow != -1) {
                dgHighscores.Select(PlayerInRow);
                dgHighscores.CurrentCell = new DataGridCell(PlayerInRow, 0);
            }
        }

        /// <summary>
        /// Runs on the worker thread. On OK the label is hidden; on UnknownCampaign or OldVersion
        /// the label stays visible with the new message.
        /// </summary>
        private void GetCampaignData() {
            PlayerInRow = -1;
            MethodInvoker updateDelegate = new MethodInvoker(this.Update_lblConnecting);
            try {
                text = "Connecting to Global Highscore, please wait ...";
                visible = true;
                Invoke(updateDelegate);
                string camp = mSelectedCampaign.ToString();
                HighscoreWS.HighscoreWS ws = new HighscoreWS.HighscoreWS();
                ws.Timeout = Globals.Config.WebServiceTimeout;
                HighscoreWS.HighscoreEntry[] entries;

                // The unboxing cast to byte succeeds only if the stored version is a boxed byte;
                // any other type throws, and the catch shows the error text.
                HighscoreWS.ReturnCode c = ws.GetHighscores(camp, (byte)campaignVersions[camp], "YOUR_HIGHSCORE_SERVICE_KEY", out entries);

                switch (c) {
                    case HighscoreWS.ReturnCode.OK:
                        int j = 0;
                        foreach (HighscoreWS.HighscoreEntry hs in entries) {
                            j++;
                            // Rank is shown 1-based with a trailing dot, such as "3.". PlayerInRow
                            // is the 0-based row, hence j - 1. If the name appears more than once,
                            // the last match wins.
                            // The table is bound to the grid, so the row is added on the UI thread.
                            object[] row = new object[] { j.ToString() + ".", hs.PlayerName, hs.Score, hs.SubmitDate };
                            Invoke(new MethodInvoker(delegate { ScoreTable.Rows.Add(row); }));
                            if (hs.PlayerName == Globals.Config.UserName)
                                PlayerInRow = j - 1;
                        }
                        // Only a successful fetch hides the label; the second Invoke below applies
                        // this.
                        visible = false;
                        break;
                    case HighscoreWS.ReturnCode.UnknownCampaign:
                        text = "This campaign is not listed on the server!";
                        break;
                    case HighscoreWS.ReturnCode.OldVersion:
                        text = "Your version of this campaign is outdated! Please update it, to view Highscores!";
                        break;
                }
                Invoke(updateDelegate);
            } catch (Exception) {
                text = "Error connecting to global Highscores!";
                // A form closed meanwhile has no handle left to invoke on.
                if (IsHandleCreated)
                    Invoke(updateDelegate);
            } finally {
                // This runs on the UI thread, even after an exception, unless the form has been closed.
                // It re-enables the controls and restores the cursor.
                if (IsHandleCreated)
                    Invoke(new MethodInvoker(this.DataGatheringComplete));
            }

        }

        private void cbCampaign_SelectedIndexChanged(object sender, System.EventArgs e) {
            cbCampaigns.Enabled = false;
            btnPlayNow.Enabled = false;
            ScoreTable.Clear();
            dgHighscores.Refresh();
            // The grid hears of the fetched rows at once, at EndLoadData.
            ScoreTable.BeginLoadData();
            // The fetch runs on a worker thread, which reads the campaign taken here. The combo box and
            // button stay disabled until DataGatheringComplete, so fetches do not overlap.
            mSelectedCampaign = cbCampaigns.SelectedItem;
            // The thread is created here but started last, so layout suspension and the wait
            // cursor are in place before the worker can finish.
            Thread t = new Thread(new ThreadStart(GetCampaignData));
            dgHighscores.SuspendLayout();
            // The main window's cursor is saved and later restored onto this form in
            // DataGatheringComplete.
            RememberedCursor = Globals.MainWindowInstance.Cursor;
            Cursor = Cursors.WaitCursor;
            t.Start();
        }

        /// <summary>
        /// Rank gets 35 pixels and the other three columns split the rest. For example, with a
        /// client width of 432 and no scroll bar, (432 - 35 - 0 - 4) / 3 = 131. With the scroll bar
        /// it is (432 - 35 - 18 - 4) / 3 = 125. If the result is 0 or less, the widths stay as they
        /// were.
        /// </summary>
        private void SetBestSizeForColumns() {
            if (dgHighscores.DataSource != null) {
                int vscrollBarWidth = 0;
                // VertScrollBar is a non-public DataGrid property, read through reflection; 18
                // pixels are reserved while it is visible.
                if (((VScrollBar)dgHighscores.GetType().InvokeMember("VertScrollBar", System.Reflection.BindingFlags.GetProperty |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, dgHighscores, new object[] { })).Visible) {
                    vscrollBarWidth = 18;
                }
                int smallWidth = 35;
                int largeWidth = (dgHighscores.ClientSize.Width - smallWidth - vscrollBarWidth - 4) / 3;

                if (largeWidth > 0) {
                    RankStyle.Width = smallWidth;
                    PlayerStyle.Width = largeWidth;
                    ScoreStyle.Width = largeWidth;
                    DateStyle.Width = largeWidth;
                }
            }
        }

        /// <summary>
        /// The grid is docked to fill its panel, so this runs whenever the form is resized and
        /// keeps the column widths in step.
        /// </summary>
        private void dgHighscores_Resize(object sender, System.EventArgs e) {
            SetBestSizeForColumns();
        }
    }



    /// <summary>
    /// Reads the Windows performance counter through P/Invoke, so it works only where Kernel32.dll
    /// exists.
    /// </summary>
    public class HiPerfTimer {
        private long freq;
        private double freqReziproke;
        private double mMeasurepoint = 0;

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);


        /// <summary>
        /// Throws Win32Exception when the frequency cannot be read. Storing 1 / freq lets each
        /// later read multiply instead of divide.
        /// </summary>
        public HiPerfTimer() {
            if (!QueryPerformanceFrequency(out freq))
                throw new Win32Exception();

            freqReziproke = 1.0 / freq;
        }

        /// <summary>
        /// Seconds since the counter's own origin; the return value of QueryPerformanceCounter is
        /// ignored.
        /// </summary>
        public double GetCurrentTime {
            get {
                long l;
                QueryPerformanceCounter(out l);
                return l * freqReziproke;
            }
        }

        /// <summary>
        /// Returns the seconds since the previous read of this property and moves the measure point
        /// to now; for example, reads at 10.000 and 10.016 give 0.016. The first read returns the
        /// full counter time, because the measure point starts at 0.
        /// </summary>
        public double GetElapsedSeconds {
            get {
                double now = GetCurrentTime;
                double ret = now - mMeasurepoint;
                mMeasurepoint = now;

                return ret;
            }
        }
    }
}
