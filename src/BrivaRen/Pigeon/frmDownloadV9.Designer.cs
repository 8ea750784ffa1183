namespace BrivaRen.Pigeon
{
    partial class frmDownloadV9
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDownloadV9));
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labPigeonTotal = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblNow = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lsbPigeon = new System.Windows.Forms.ListBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.btnDownloadPigeon = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 16.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(366, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Download Pigeon";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrivaRen.Properties.Resources.download;
            this.pictureBox1.Location = new System.Drawing.Point(51, 41);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(220, 156);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(332, 164);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(207, 33);
            this.progressBar1.TabIndex = 2;
            // 
            // labPigeonTotal
            // 
            this.labPigeonTotal.AutoSize = true;
            this.labPigeonTotal.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPigeonTotal.ForeColor = System.Drawing.Color.White;
            this.labPigeonTotal.Location = new System.Drawing.Point(565, 128);
            this.labPigeonTotal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labPigeonTotal.Name = "labPigeonTotal";
            this.labPigeonTotal.Size = new System.Drawing.Size(18, 18);
            this.labPigeonTotal.TabIndex = 31;
            this.labPigeonTotal.Text = "--";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.White;
            this.label16.Location = new System.Drawing.Point(349, 128);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 18);
            this.label16.TabIndex = 30;
            this.label16.Text = "total:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(507, 128);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 18);
            this.label2.TabIndex = 32;
            this.label2.Text = "/";
            // 
            // lblNow
            // 
            this.lblNow.AutoSize = true;
            this.lblNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNow.ForeColor = System.Drawing.Color.White;
            this.lblNow.Location = new System.Drawing.Point(447, 128);
            this.lblNow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNow.Name = "lblNow";
            this.lblNow.Size = new System.Drawing.Size(18, 18);
            this.lblNow.TabIndex = 33;
            this.lblNow.Text = "--";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(570, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(98, 38);
            this.btnCancel.TabIndex = 34;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.HorizontalExtent = 1200;
            this.lsbPigeon.HorizontalScrollbar = true;
            this.lsbPigeon.ItemHeight = 15;
            this.lsbPigeon.Location = new System.Drawing.Point(12, 62);
            this.lsbPigeon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.ScrollAlwaysVisible = true;
            this.lsbPigeon.Size = new System.Drawing.Size(226, 139);
            this.lsbPigeon.TabIndex = 86;
            this.lsbPigeon.UseWaitCursor = true;
            this.lsbPigeon.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new System.Drawing.Point(245, 164);
            this.txtResult.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(262, 62);
            this.txtResult.TabIndex = 88;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProtocol.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new System.Drawing.Point(245, 27);
            this.txtProtocol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProtocol.Size = new System.Drawing.Size(262, 84);
            this.txtProtocol.TabIndex = 87;
            this.txtProtocol.Visible = false;
            // 
            // btnDownloadPigeon
            // 
            this.btnDownloadPigeon.BackColor = System.Drawing.Color.Transparent;
            this.btnDownloadPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadPigeon.Location = new System.Drawing.Point(545, 164);
            this.btnDownloadPigeon.Name = "btnDownloadPigeon";
            this.btnDownloadPigeon.Size = new System.Drawing.Size(123, 33);
            this.btnDownloadPigeon.TabIndex = 89;
            this.btnDownloadPigeon.Text = "Download";
            this.btnDownloadPigeon.UseVisualStyleBackColor = false;
            this.btnDownloadPigeon.Click += new System.EventHandler(this.btnDownloadPigeon_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmDownloadV9
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(91)))), ((int)(((byte)(175)))));
            this.ClientSize = new System.Drawing.Size(680, 240);
            this.Controls.Add(this.btnDownloadPigeon);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblNow);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labPigeonTotal);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadV9";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Download Pigeon";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDownload_FormClosing);
            this.Load += new System.EventHandler(this.frmDownload_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labPigeonTotal;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblNow;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListBox lsbPigeon;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.TextBox txtProtocol;
        private System.Windows.Forms.Button btnDownloadPigeon;
        private System.Windows.Forms.Timer timer1;
    }
}
