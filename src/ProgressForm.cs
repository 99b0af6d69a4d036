/*
 * Shows progress for a RestoreManager run, with pgbMain for the whole job and pgbSub for the
 * current item. InitControls subscribes to the manager's progress and completion events, and
 * OnClosed removes those subscriptions. The Cancel and Skip buttons set local flags and the
 * manager's own flags, and the progress handlers also pass the request back through args.Cancel.
 * Each main-progress event stores the overall step, and later sub-progress events add their own
 * fraction to it to move pgbMain.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PriviZo.Framework;
using PriviZo.Plugin.GDIControlLib.Skins;
using PriviZo.ndUtilityPlus;

namespace PriviZo.Plugin
{
    public partial class ProgressForm : PluginForm
    {
        private AndroidDataRestore dataRestore;
        private RestoreManager manager;
        /// <summary>
        /// Parameterless delegate used to marshal the label update onto the UI thread through
        /// Invoke.
        /// </summary>
        public delegate void ThreadInvoke();
        /// <summary>
        /// Set by the cancel button and never cleared, so every later progress event is cancelled.
        /// </summary>
        private bool isCancel;
        /// <summary>
        /// ExportSubProgress clears this after cancelling one sub-progress event, so each click
        /// skips a single item.
        /// </summary>
        private bool isJump;

        /// <summary>
        /// Latest main-progress arguments, the base that sub-progress events add to; while null,
        /// pgbMain moves only on main events.
        /// </summary>
        private ProgressEventArgs mainProArgs;

        #region 构造
        public ProgressForm(AndroidDataRestore dataRestore, RestoreManager manager)
        {
            InitializeComponent();
            this.manager = manager;
            this.dataRestore = dataRestore;
            pgbSub.Value = 0;
            pgbMain.Value = 0;
            this.lblSub.Text = string.Empty;
            InitControls();
        }
        protected override void DoChangeLanguage()
        {
            base.DoChangeLanguage();
            this.btnCancel.Text = this.dataRestore.LanguageService.GetString("Common.Button.Cancel");
            this.btnJump.Text = this.dataRestore.LanguageService.GetString("Common.Button.Skip");
        }

        private void SetSkin()
        {
            IResource res = this.dataRestore.ResourceImpl;
            if (res != null)
            {
                base.SetSkin(res);
                //按钮换肤
                this.btnCancel.ImageMouseDown = res.GetResource<Image>("btn_common_down");
                this.btnCancel.ImageMouseHover = res.GetResource<Image>("btn_common_hover");
                this.btnCancel.ImageMouseLeave = res.GetResource<Image>("btn_common_leave");

                this.btnJump.ImageMouseDown = res.GetResource<Image>("btn_common_down");
                this.btnJump.ImageMouseHover = res.GetResource<Image>("btn_common_hover");
                this.btnJump.ImageMouseLeave = res.GetResource<Image>("btn_common_leave");
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected void InitControls()
        {
            if (this.manager != null)
            {
                this.manager.RestoreSubProgress += new EventHandler<ProgressEventArgs>(ExportSubProgress);
                this.manager.RestoreMainProgress += new EventHandler<ProgressEventArgs>(ExportMainProgress);
                this.manager.RestoreMainCompleted += new EventHandler<CompletedEventArgs>(ExportCompleted);
            }
            this.SetSkin();
            this.DoChangeLanguage();
        }

        /// <summary>
        /// Detaches all three manager events so this form's handlers get no further callbacks.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.manager.RestoreSubProgress -= ExportSubProgress;
            this.manager.RestoreMainProgress -= ExportMainProgress;
            this.manager.RestoreMainCompleted -= ExportCompleted;
            base.OnClosed(e);
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Also sets the manager's Cancel; the form closes when the next sub-progress event
        /// arrives.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.isCancel = true;
            this.manager.Cancel = this.isCancel;
        }
        #endregion

        #region 事件成员
        /// <summary>
        /// 进度改变
        /// </summary>
        private void ExportSubProgress(object sender, ProgressEventArgs args)
        {
            // Checked in order: a pending cancel cancels the event and closes the form; a pending
            // skip cancels only this item and resets the sub bar; otherwise both bars update.
            if (this.isCancel)
            {
                args.Cancel = this.isCancel;
                this.lblSub.Text = this.dataRestore.LanguageService.GetString("AndroidSyncGuide.Message.CancelExport");
                this.Close();
            }
            else if (this.isJump)
            {
                args.Cancel = this.isJump;
                this.pgbSub.Value = 0;
                this.isJump = false;
                this.lblSub.Text = args.Text;
            }
            else
            {
                this.pgbSub.Maximum = 100f;
                // A Total of 0 counts as 1 so nothing divides by zero; Step 30 of 60 gives 50 on
                // the 100-point bar.
                pgbSub.Value = 100 * args.Step / (args.Total == 0 ? 1 : args.Total);
                //子进度
                if (this.InvokeRequired)
                {
                    ThreadInvoke ti = new ThreadInvoke(() =>
                        {
                            this.lblSub.Text = args.Text;
                        });
                    this.Invoke(ti);
                }
                else
                {
                    this.lblSub.Text = args.Text;
                }
                if (mainProArgs != null)
                {
                    // A finished item (Step 10 of Total 10) with main Step 2 of Total 5 gives (2 +
                    // 1) / 5, so pgbMain reads 60.
                    float step = args.Step / (args.Total == 0 ? 1 : args.Total);
                    step = mainProArgs.Step + step;
                    this.pgbMain.Value = 100 * step / (mainProArgs.Total == 0 ? 1 : mainProArgs.Total);
                }
            }
            Application.DoEvents();
        }

        /// <summary>
        /// 总进度开始
        /// </summary>
        private void ExportMainProgress(object sender, ProgressEventArgs args)
        {
            //总进度
            this.mainProArgs = args;
            // Each new main step refills the sub bar until the next sub-progress event sets it.
            this.pgbSub.Maximum = 100;
            this.pgbSub.Value = 100;
            this.pgbMain.Maximum = 100f;

            pgbMain.Value = 100 * args.Step / (args.Total == 0 ? 1 : args.Total);
            this.lblTotalProgress.Text = args.Text;
            // Passing the cancel flag here too stops the job at the next main step.
            if (this.isCancel)
            {
                args.Cancel = true;
            }
            // 检查是否连接 如果没有连接的话就取消操作
            if (!this.dataRestore.Android.IsConnected)
            {
                args.Cancel = true;
                MessageBox.Show(this.dataRestore.LanguageService.GetString("AndroidSyncGuide.Message.ExportDataBreak")
                    , this.dataRestore.LanguageService.GetString("Common.Message.Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// 完成
        /// </summary>
        private void ExportCompleted(object sender, CompletedEventArgs e)
        {
            // Lets pending repaints run before closing; OnClosed then detaches the manager events.
            Application.DoEvents();
            this.Close();
        }

        private void btnJump_Click(object sender, EventArgs e)
        {
            this.isJump = true;
            this.manager.IsJump = true;
        }
        #endregion
    }
}
