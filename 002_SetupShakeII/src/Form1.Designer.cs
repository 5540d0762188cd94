namespace Setup_ShakeII
{
    partial class Form1
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.BT_Ok = new System.Windows.Forms.Button();
            this.BT_Cancel = new System.Windows.Forms.Button();
            this.BTChange = new System.Windows.Forms.Button();
            this.BTRemove = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(150, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(322, 30);
            this.label2.Text = "Shake II Setup";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.TabStop = false;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(150, 50);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(322, 90);
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Willkommen zur Installation von Shake II.\r\nWeiter mit Ok.";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 153);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "Install Ordner:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(150, 150);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(240, 20);
            // 
            // BTChange
            // 
            this.BTChange.Location = new System.Drawing.Point(397, 148);
            this.BTChange.Name = "BTChange";
            this.BTChange.Size = new System.Drawing.Size(75, 23);
            this.BTChange.Text = "Ändern";
            this.BTChange.Click += new System.EventHandler(this.BTChange_Click);
            // 
            // BTRemove
            // 
            this.BTRemove.Location = new System.Drawing.Point(12, 190);
            this.BTRemove.Name = "BTRemove";
            this.BTRemove.Size = new System.Drawing.Size(120, 30);
            this.BTRemove.Text = "Entfernen";
            this.BTRemove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // BT_Ok
            // 
            this.BT_Ok.Location = new System.Drawing.Point(222, 190);
            this.BT_Ok.Name = "BT_Ok";
            this.BT_Ok.Size = new System.Drawing.Size(120, 30);
            this.BT_Ok.Text = "Ok";
            this.BT_Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // BT_Cancel
            // 
            this.BT_Cancel.Location = new System.Drawing.Point(352, 190);
            this.BT_Cancel.Name = "BT_Cancel";
            this.BT_Cancel.Size = new System.Drawing.Size(120, 30);
            this.BT_Cancel.Text = "Abbrechen";
            this.BT_Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(484, 232);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.BTChange);
            this.Controls.Add(this.BTRemove);
            this.Controls.Add(this.BT_Ok);
            this.Controls.Add(this.BT_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setup Shake II";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
