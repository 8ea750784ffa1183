namespace BrivaRen
{
    partial class frmMatch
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLoftNo = new System.Windows.Forms.Label();
            this.labLoftNo = new System.Windows.Forms.Label();
            this.lblPRingNo = new System.Windows.Forms.Label();
            this.labPRingNo = new System.Windows.Forms.Label();
            this.lblRingNo = new System.Windows.Forms.Label();
            this.labRingNo = new System.Windows.Forms.Label();
            this.lblUID = new System.Windows.Forms.Label();
            this.labUID = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(20, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(300, 18);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Put the electronic ring on the reader.";
            // 
            // lblLoftNo
            // 
            this.lblLoftNo.AutoSize = true;
            this.lblLoftNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoftNo.Location = new System.Drawing.Point(20, 50);
            this.lblLoftNo.Name = "lblLoftNo";
            this.lblLoftNo.Size = new System.Drawing.Size(140, 18);
            this.lblLoftNo.TabIndex = 1;
            this.lblLoftNo.Text = "Loft";
            // 
            // labLoftNo
            // 
            this.labLoftNo.AutoSize = true;
            this.labLoftNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labLoftNo.ForeColor = System.Drawing.Color.Blue;
            this.labLoftNo.Location = new System.Drawing.Point(170, 50);
            this.labLoftNo.Name = "labLoftNo";
            this.labLoftNo.Size = new System.Drawing.Size(200, 18);
            this.labLoftNo.TabIndex = 2;
            this.labLoftNo.Text = "";
            // 
            // lblPRingNo
            // 
            this.lblPRingNo.AutoSize = true;
            this.lblPRingNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPRingNo.Location = new System.Drawing.Point(20, 80);
            this.lblPRingNo.Name = "lblPRingNo";
            this.lblPRingNo.Size = new System.Drawing.Size(140, 18);
            this.lblPRingNo.TabIndex = 3;
            this.lblPRingNo.Text = "Lift Ring Number";
            // 
            // labPRingNo
            // 
            this.labPRingNo.AutoSize = true;
            this.labPRingNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPRingNo.ForeColor = System.Drawing.Color.Blue;
            this.labPRingNo.Location = new System.Drawing.Point(170, 80);
            this.labPRingNo.Name = "labPRingNo";
            this.labPRingNo.Size = new System.Drawing.Size(200, 18);
            this.labPRingNo.TabIndex = 4;
            this.labPRingNo.Text = "";
            // 
            // lblRingNo
            // 
            this.lblRingNo.AutoSize = true;
            this.lblRingNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRingNo.Location = new System.Drawing.Point(20, 110);
            this.lblRingNo.Name = "lblRingNo";
            this.lblRingNo.Size = new System.Drawing.Size(140, 18);
            this.lblRingNo.TabIndex = 5;
            this.lblRingNo.Text = "E_Ring No.";
            // 
            // labRingNo
            // 
            this.labRingNo.AutoSize = true;
            this.labRingNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labRingNo.ForeColor = System.Drawing.Color.Blue;
            this.labRingNo.Location = new System.Drawing.Point(170, 110);
            this.labRingNo.Name = "labRingNo";
            this.labRingNo.Size = new System.Drawing.Size(200, 18);
            this.labRingNo.TabIndex = 6;
            this.labRingNo.Text = "";
            // 
            // lblUID
            // 
            this.lblUID.AutoSize = true;
            this.lblUID.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUID.Location = new System.Drawing.Point(20, 140);
            this.lblUID.Name = "lblUID";
            this.lblUID.Size = new System.Drawing.Size(140, 18);
            this.lblUID.TabIndex = 7;
            this.lblUID.Text = "UID";
            // 
            // labUID
            // 
            this.labUID.AutoSize = true;
            this.labUID.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labUID.ForeColor = System.Drawing.Color.Blue;
            this.labUID.Location = new System.Drawing.Point(170, 140);
            this.labUID.Name = "labUID";
            this.labUID.Size = new System.Drawing.Size(200, 18);
            this.labUID.TabIndex = 8;
            this.labUID.Text = "";
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(270, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmMatch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 232);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Match E_Ring";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMatch_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMatch_FormClosing);
            this.Load += new System.EventHandler(this.frmMatch_Load);
            this.Shown += new System.EventHandler(this.frmMatch_Shown);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblLoftNo);
            this.Controls.Add(this.labLoftNo);
            this.Controls.Add(this.lblPRingNo);
            this.Controls.Add(this.labPRingNo);
            this.Controls.Add(this.lblRingNo);
            this.Controls.Add(this.labRingNo);
            this.Controls.Add(this.lblUID);
            this.Controls.Add(this.labUID);
            this.Controls.Add(this.btnCancel);
            this.Name = "frmMatch";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label lblTitle;
        protected System.Windows.Forms.Label lblLoftNo;
        protected System.Windows.Forms.Label labLoftNo;
        protected System.Windows.Forms.Label lblPRingNo;
        protected System.Windows.Forms.Label labPRingNo;
        protected System.Windows.Forms.Label lblRingNo;
        protected System.Windows.Forms.Label labRingNo;
        protected System.Windows.Forms.Label lblUID;
        protected System.Windows.Forms.Label labUID;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Timer timer1;
    }
}
