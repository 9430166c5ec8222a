using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace CadSign
{
    public class VbaCheck : Form
    {
        #region

        private const int WM_NCHITTEST = 0x0084;
        private const int HTCLIENT = 0x0001;
        private const int HTCAPTION = 0x0002;

        #endregion

        #region

        private readonly string vbaLink;

        #endregion

        private IContainer components;
        private Button btnClose;
        private LinkLabel lnkVbaDownload;
        private Label labPrompt;
        private Label labTitle;
        private Label labCloseIcon;

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    {
                        // The default handler must run first so m.Result holds its hit-test
                        // answer.
                        base.WndProc(ref m);

                        // Only plain client-area hits are turned into caption hits, so dragging
                        // anywhere on the form's surface moves the borderless window; child
                        // controls answer their own hit tests and stay clickable.
                        if ((int)m.Result == HTCLIENT)
                        {
                            m.Result = (IntPtr)HTCAPTION;
                        }

                        break;
                    }

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// The link is opened only when the download link is clicked; loadLinkVisible false hides
        /// that link.
        /// </summary>
        public VbaCheck(string prompt, string link, bool loadLinkVisible)
        {
            this.InitializeComponent();
            this.labPrompt.Text = prompt;
            this.vbaLink = link;
            this.lnkVbaDownload.Visible = loadLinkVisible;
        }

        #region

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void lnkVbaDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(this.vbaLink);
            Close();
        }
        #endregion

        private void VbaCheck_Load(object sender, EventArgs e)
        {
            // The link has tab index 0 and would take first focus; when it is hidden, the exit
            // button gets focus instead.
            if (!lnkVbaDownload.Visible)
            {
                btnClose.Focus();
            }
        }

        private void labCloseIcon_MouseEnter(object sender, EventArgs e)
        {
            // Swaps the close icon to its hover image; MouseLeave restores the normal one.
            this.labCloseIcon.Image = Properties.Resources.login_closed_hov;
        }

        private void labCloseIcon_MouseLeave(object sender, EventArgs e)
        {
            this.labCloseIcon.Image = Properties.Resources.login_closed;
        }

        private void labCloseIcon_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnClose = new Button();
            this.lnkVbaDownload = new LinkLabel();
            this.labPrompt = new Label();
            this.labTitle = new Label();
            this.labCloseIcon = new Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = Properties.Resources.btn_gb;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Font = new Font("宋体", 11F);
            this.btnClose.Location = new Point(162, 162);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(100, 28);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "退出";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // lnkVbaDownload
            // 
            this.lnkVbaDownload.AutoSize = true;
            this.lnkVbaDownload.BackColor = Color.Transparent;
            this.lnkVbaDownload.Cursor = Cursors.Hand;
            this.lnkVbaDownload.Font = new Font("宋体", 11F);
            this.lnkVbaDownload.Location = new Point(155, 118);
            this.lnkVbaDownload.Name = "lnkVbaDownload";
            this.lnkVbaDownload.Size = new Size(114, 15);
            this.lnkVbaDownload.TabIndex = 0;
            this.lnkVbaDownload.TabStop = true;
            this.lnkVbaDownload.Text = "VBA 安装包下载";
            this.lnkVbaDownload.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkVbaDownload_LinkClicked);
            // 
            // labPrompt
            // 
            this.labPrompt.BackColor = Color.Transparent;
            this.labPrompt.Font = new Font("宋体", 11F);
            this.labPrompt.Location = new Point(30, 39);
            this.labPrompt.Name = "labPrompt";
            this.labPrompt.Size = new Size(369, 50);
            this.labPrompt.TabIndex = 2;
            this.labPrompt.Text = " ";
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.BackColor = Color.Transparent;
            this.labTitle.Font = new Font("微软雅黑", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.labTitle.Location = new Point(12, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new Size(39, 20);
            this.labTitle.TabIndex = 3;
            this.labTitle.Text = "提示";
            // 
            // labCloseIcon
            // 
            this.labCloseIcon.BackColor = Color.Transparent;
            this.labCloseIcon.Image = Properties.Resources.login_closed;
            this.labCloseIcon.Location = new Point(393, -1);
            this.labCloseIcon.Name = "labCloseIcon";
            this.labCloseIcon.Size = new Size(32, 21);
            this.labCloseIcon.TabIndex = 4;
            this.labCloseIcon.Click += new EventHandler(this.labCloseIcon_Click);
            this.labCloseIcon.MouseEnter += new EventHandler(this.labCloseIcon_MouseEnter);
            this.labCloseIcon.MouseLeave += new EventHandler(this.labCloseIcon_MouseLeave);
            // 
            // VbaCheck
            // 
            this.AcceptButton = this.lnkVbaDownload;
            this.BackgroundImage = Properties.Resources.vbaCheck_gb;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(425, 199);
            this.Controls.Add(this.labCloseIcon);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.labPrompt);
            this.Controls.Add(this.lnkVbaDownload);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("宋体", 11F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "VbaCheck";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.VbaCheck_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
