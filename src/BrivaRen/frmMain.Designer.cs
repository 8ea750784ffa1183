namespace BrivaRen
{
    partial class frmMain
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
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.btnHome = new System.Windows.Forms.Button();
            this.btnLoft = new System.Windows.Forms.Button();
            this.btnPigeon = new System.Windows.Forms.Button();
            this.btnRace = new System.Windows.Forms.Button();
            this.btnSetup = new System.Windows.Forms.Button();
            this.btnTraining = new System.Windows.Forms.Button();
            this.labServerStatus = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.TIMER_Sync = new System.Windows.Forms.Timer(this.components);
            this.TIMER_Merge = new System.Windows.Forms.Timer(this.components);
            this.pnlMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMenu
            // 
            this.pnlMenu.Controls.Add(this.labServerStatus);
            this.pnlMenu.Controls.Add(this.btnTraining);
            this.pnlMenu.Controls.Add(this.btnSetup);
            this.pnlMenu.Controls.Add(this.btnRace);
            this.pnlMenu.Controls.Add(this.btnPigeon);
            this.pnlMenu.Controls.Add(this.btnLoft);
            this.pnlMenu.Controls.Add(this.btnHome);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMenu.Location = new System.Drawing.Point(0, 0);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(1280, 48);
            this.pnlMenu.TabIndex = 0;
            // 
            // btnHome
            // 
            this.btnHome.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHome.Location = new System.Drawing.Point(8, 8);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(110, 32);
            this.btnHome.TabIndex = 0;
            this.btnHome.Text = "Home";
            this.btnHome.UseVisualStyleBackColor = true;
            this.btnHome.Click += new System.EventHandler(this.btnHome_Click);
            // 
            // btnLoft
            // 
            this.btnLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoft.Location = new System.Drawing.Point(124, 8);
            this.btnLoft.Name = "btnLoft";
            this.btnLoft.Size = new System.Drawing.Size(110, 32);
            this.btnLoft.TabIndex = 1;
            this.btnLoft.Text = "Loft";
            this.btnLoft.UseVisualStyleBackColor = true;
            // 
            // btnPigeon
            // 
            this.btnPigeon.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPigeon.Location = new System.Drawing.Point(240, 8);
            this.btnPigeon.Name = "btnPigeon";
            this.btnPigeon.Size = new System.Drawing.Size(110, 32);
            this.btnPigeon.TabIndex = 2;
            this.btnPigeon.Text = "Pigeon";
            this.btnPigeon.UseVisualStyleBackColor = true;
            this.btnPigeon.Click += new System.EventHandler(this.btnPigeon_Click);
            // 
            // btnRace
            // 
            this.btnRace.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRace.Location = new System.Drawing.Point(356, 8);
            this.btnRace.Name = "btnRace";
            this.btnRace.Size = new System.Drawing.Size(110, 32);
            this.btnRace.TabIndex = 3;
            this.btnRace.Text = "Race";
            this.btnRace.UseVisualStyleBackColor = true;
            this.btnRace.Click += new System.EventHandler(this.btnRace_Click);
            // 
            // btnSetup
            // 
            this.btnSetup.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetup.Location = new System.Drawing.Point(472, 8);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(110, 32);
            this.btnSetup.TabIndex = 4;
            this.btnSetup.Text = "Setup";
            this.btnSetup.UseVisualStyleBackColor = true;
            // 
            // btnTraining
            // 
            this.btnTraining.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTraining.Location = new System.Drawing.Point(588, 8);
            this.btnTraining.Name = "btnTraining";
            this.btnTraining.Size = new System.Drawing.Size(110, 32);
            this.btnTraining.TabIndex = 5;
            this.btnTraining.Text = "Training";
            this.btnTraining.UseVisualStyleBackColor = true;
            // 
            // labServerStatus
            // 
            this.labServerStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labServerStatus.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labServerStatus.Location = new System.Drawing.Point(900, 14);
            this.labServerStatus.Name = "labServerStatus";
            this.labServerStatus.Size = new System.Drawing.Size(370, 20);
            this.labServerStatus.TabIndex = 6;
            this.labServerStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 48);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1280, 600);
            this.pnlMain.TabIndex = 1;
            // 
            // TIMER_Sync
            // 
            this.TIMER_Sync.Interval = 60000;
            this.TIMER_Sync.Tick += new System.EventHandler(this.TIMER_Sync_Tick);
            // 
            // TIMER_Merge
            // 
            this.TIMER_Merge.Interval = 5000;
            this.TIMER_Merge.Tick += new System.EventHandler(this.TIMER_Merge_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 648);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlMenu);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BrivaRen";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.pnlMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.Panel pnlMain;
        public System.Windows.Forms.Button btnHome;
        public System.Windows.Forms.Button btnLoft;
        public System.Windows.Forms.Button btnPigeon;
        public System.Windows.Forms.Button btnRace;
        public System.Windows.Forms.Button btnSetup;
        public System.Windows.Forms.Button btnTraining;
        public System.Windows.Forms.Label labServerStatus;
        public System.Windows.Forms.Timer TIMER_Sync;
        public System.Windows.Forms.Timer TIMER_Merge;
    }
}
