/*
 * A fixed-size dialog with two labelled progress bars, one for the whole run and one for the
 * current item, each with a button beside it. The constructor builds the controls, applies the
 * data restore's skin when it has one, then sets the localized texts. The labels, bars and flags
 * are internal, so code elsewhere in the assembly fills the bars and reads the flags; nothing in
 * this form resets the flags.
 */
namespace PriviZo.Plugin
{
    using GDIControlLib.Controls;
    using PriviZo.Framework;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Progress of a web backup; Cancel and Skip only raise flags that the backup reads.
    /// </summary>
    public class WebProgressForm : PluginForm
    {
        internal IconLabel lblTotalProgress;
        internal IconLabel lblSub;
        internal GDIControlLib.Controls.ProgressBar pgbMain;
        internal GDIControlLib.Controls.ProgressBar pgbSub;
        internal bool isCancel;
        internal bool isSkip;
        private FadeButton btnCancel;
        private FadeButton btnSkip;
        private RoundPanel pnlMain;
        private AndroidDataRestore dataRestore;

        public WebProgressForm(AndroidDataRestore dataRestore)
        {
            this.dataRestore = dataRestore;
            this.InitializeComponent();
            if (dataRestore.ResourceImpl != null)
            {
                base.SetSkin(dataRestore.ResourceImpl);
            }
            // Must follow InitializeComponent, since it writes to btnCancel and btnSkip, which are
            // null before it.
            this.DoChangeLanguage();
        }

        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.Text = this.dataRestore.LanguageService.GetString("WebBackup.Text");
            this.btnCancel.Text = this.dataRestore.LanguageService.GetString("Common.Button.Cancel");
            this.btnSkip.Text = this.dataRestore.LanguageService.GetString("Common.Button.Skip");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.isCancel = true;
        }

        private void btnSkip_Click(object sender, EventArgs e)
        {
            this.isSkip = true;
        }

        /// <summary>
        /// Every control sits inside pnlMain, so their locations are relative to the panel, which
        /// starts 52 pixels down the 350 by 170 client area. With AutoScaleMode None these pixel
        /// sizes stay as set on any DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new RoundPanel();
            this.lblTotalProgress = new IconLabel();
            this.lblSub = new IconLabel();
            this.pgbMain = new GDIControlLib.Controls.ProgressBar();
            this.pgbSub = new GDIControlLib.Controls.ProgressBar();
            this.btnCancel = new FadeButton();
            this.btnSkip = new FadeButton();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();

            this.lblTotalProgress.Location = new Point(8, 9);
            this.lblTotalProgress.Size = new Size(270, 16);
            this.pgbMain.Location = new Point(10, 31);
            this.pgbMain.Size = new Size(268, 17);
            this.lblSub.Location = new Point(8, 52);
            this.lblSub.Size = new Size(270, 16);
            this.pgbSub.Location = new Point(10, 73);
            this.pgbSub.Size = new Size(268, 17);

            this.btnCancel.Location = new Point(285, 29);
            this.btnCancel.Size = new Size(45, 20);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnSkip.Location = new Point(285, 71);
            this.btnSkip.Size = new Size(45, 20);
            this.btnSkip.Click += new EventHandler(this.btnSkip_Click);

            this.pnlMain.BorderColor = Color.FromArgb(0x3d, 0x76, 0xbd);
            this.pnlMain.BorderWidth = 1;
            this.pnlMain.Radius = 12;
            this.pnlMain.Location = new Point(5, 52);
            this.pnlMain.Size = new Size(342, 106);
            this.pnlMain.Controls.AddRange(new Control[] { this.lblTotalProgress, this.pgbMain, this.lblSub, this.pgbSub, this.btnCancel, this.btnSkip });

            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(350, 170);
            this.ControlBox = false;
            base.Controls.Add(this.pnlMain);
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Name = "WebProgressForm";
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
