namespace NorviLio {
    partial class Form_AppDownloadIOS {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_AppDownloadIOS));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.pictureBox_ios = new System.Windows.Forms.PictureBox();
            this.label_info = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ios)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Cancel.FlatAppearance.BorderSize = 2;
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Cancel.Font = new System.Drawing.Font("思源黑体 CN", 9F);
            this.button_Cancel.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button_Cancel.Location = new System.Drawing.Point(85, 276);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(90, 30);
            this.button_Cancel.TabIndex = 8;
            this.button_Cancel.Text = "确定";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // pictureBox_ios
            // 
            this.pictureBox_ios.Location = new System.Drawing.Point(30, 60);
            this.pictureBox_ios.Name = "pictureBox_ios";
            this.pictureBox_ios.Size = new System.Drawing.Size(200, 200);
            this.pictureBox_ios.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_ios.TabIndex = 7;
            this.pictureBox_ios.TabStop = false;
            // 
            // label_info
            // 
            this.label_info.AutoSize = true;
            this.label_info.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label_info.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label_info.Location = new System.Drawing.Point(26, 22);
            this.label_info.Name = "label_info";
            this.label_info.Size = new System.Drawing.Size(167, 26);
            this.label_info.TabIndex = 6;
            this.label_info.Text = "IOS应用下载地址：";
            // 
            // Form_AppDownloadIOS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(174)))));
            this.ClientSize = new System.Drawing.Size(259, 320);
            this.ControlBox = false;
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.pictureBox_ios);
            this.Controls.Add(this.label_info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_AppDownloadIOS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CMGE激活助手下载";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ios)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.PictureBox pictureBox_ios;
        private System.Windows.Forms.Label label_info;
    }
}
