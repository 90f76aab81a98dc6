namespace PrilaLio
{
    partial class PickMeter
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label pickMeterLabel;
        private System.Windows.Forms.ComboBox meterNameCombo;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.PictureBox selMeterPicture;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickMeter));
            this.pickMeterLabel = new System.Windows.Forms.Label();
            this.meterNameCombo = new System.Windows.Forms.ComboBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.selMeterPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.selMeterPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // pickMeterLabel
            // 
            this.pickMeterLabel.AutoSize = true;
            this.pickMeterLabel.BackColor = System.Drawing.Color.Transparent;
            this.pickMeterLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pickMeterLabel.Location = new System.Drawing.Point(22, 21);
            this.pickMeterLabel.Name = "pickMeterLabel";
            this.pickMeterLabel.Size = new System.Drawing.Size(424, 16);
            this.pickMeterLabel.TabIndex = 162;
            this.pickMeterLabel.Text = "Please select the meter you want to use with your current login session:";
            // 
            // meterNameCombo
            // 
            this.meterNameCombo.AccessibleName = "Select the Meter You want to use with your current login session";
            this.meterNameCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.meterNameCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.meterNameCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.meterNameCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.meterNameCombo.FormattingEnabled = true;
            this.meterNameCombo.Items.AddRange(new object[] {
            "Select"});
            this.meterNameCombo.Location = new System.Drawing.Point(25, 63);
            this.meterNameCombo.Name = "meterNameCombo";
            this.meterNameCombo.Size = new System.Drawing.Size(421, 23);
            this.meterNameCombo.TabIndex = 161;
            this.meterNameCombo.SelectedIndexChanged += new System.EventHandler(this.meterNameCombo_SelectedIndexChanged);
            // 
            // okBtn
            // 
            this.okBtn.BackgroundImage = global::PrilaLio.Properties.Resources.buttonBlue;
            this.okBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okBtn.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.okBtn.Location = new System.Drawing.Point(195, 139);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 24);
            this.okBtn.TabIndex = 164;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // selMeterPicture
            // 
            this.selMeterPicture.BackColor = System.Drawing.Color.Transparent;
            this.selMeterPicture.Location = new System.Drawing.Point(463, 63);
            this.selMeterPicture.Name = "selMeterPicture";
            this.selMeterPicture.Size = new System.Drawing.Size(100, 100);
            this.selMeterPicture.TabIndex = 165;
            this.selMeterPicture.TabStop = false;
            // 
            // PickMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::PrilaLio.Properties.Resources.bckgrnd;
            this.ClientSize = new System.Drawing.Size(575, 190);
            this.Controls.Add(this.selMeterPicture);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.pickMeterLabel);
            this.Controls.Add(this.meterNameCombo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(583, 224);
            this.MinimumSize = new System.Drawing.Size(583, 224);
            this.Name = "PickMeter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pick My Meter";
            this.Load += new System.EventHandler(this.PickMeter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.selMeterPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
