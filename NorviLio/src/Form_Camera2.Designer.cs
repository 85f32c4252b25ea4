namespace NorviLio {
    partial class Form_Camera2 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Camera2));
            this.pictureBox_video = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.imageList_Close = new System.Windows.Forms.ImageList(this.components);
            this.label_permission_info1 = new System.Windows.Forms.Label();
            this.label_permission_info2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.imageList_Camera = new System.Windows.Forms.ImageList(this.components);
            this.label_permission_info3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_video)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_video
            // 
            this.pictureBox_video.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_video.Location = new System.Drawing.Point(0, 88);
            this.pictureBox_video.Name = "pictureBox_video";
            this.pictureBox_video.Size = new System.Drawing.Size(640, 480);
            this.pictureBox_video.TabIndex = 0;
            this.pictureBox_video.TabStop = false;
            this.pictureBox_video.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_video_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.Window;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(221, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "Windows 10 神州网信政府版 摄像头输入";
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.FlatAppearance.BorderSize = 0;
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Cancel.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button_Cancel.ImageIndex = 0;
            this.button_Cancel.ImageList = this.imageList_Close;
            this.button_Cancel.Location = new System.Drawing.Point(592, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(46, 31);
            this.button_Cancel.TabIndex = 13;
            this.button_Cancel.TabStop = false;
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            this.button_Cancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_Cancel_MouseDown);
            this.button_Cancel.MouseLeave += new System.EventHandler(this.button_Cancel_MouseLeave);
            this.button_Cancel.MouseHover += new System.EventHandler(this.button_Cancel_MouseHover);
            // 
            // imageList_Close
            // 
            this.imageList_Close.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Close.ImageStream")));
            this.imageList_Close.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Close.Images.SetKeyName(0, "CloseButton1.png");
            this.imageList_Close.Images.SetKeyName(1, "CloseButton2.png");
            this.imageList_Close.Images.SetKeyName(2, "CloseButton3.png");
            // 
            // label_permission_info1
            // 
            this.label_permission_info1.AutoSize = true;
            this.label_permission_info1.BackColor = System.Drawing.Color.Transparent;
            this.label_permission_info1.Font = new System.Drawing.Font("思源黑体 CN", 20F, System.Drawing.FontStyle.Bold);
            this.label_permission_info1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label_permission_info1.Location = new System.Drawing.Point(235, 235);
            this.label_permission_info1.Name = "label_permission_info1";
            this.label_permission_info1.Size = new System.Drawing.Size(185, 39);
            this.label_permission_info1.TabIndex = 24;
            this.label_permission_info1.Text = "应用权限不够";
            this.label_permission_info1.Visible = false;
            // 
            // label_permission_info2
            // 
            this.label_permission_info2.AutoSize = true;
            this.label_permission_info2.Font = new System.Drawing.Font("思源黑体 CN", 11.5F);
            this.label_permission_info2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label_permission_info2.Location = new System.Drawing.Point(109, 288);
            this.label_permission_info2.Name = "label_permission_info2";
            this.label_permission_info2.Size = new System.Drawing.Size(442, 69);
            this.label_permission_info2.TabIndex = 23;
            this.label_permission_info2.Text = "此功能需要使用你的相机，请确认计算机是否安装相机设备。\r\n如果计算机已经安装相机，请打开”隐私“设置，然后更改此\r\n设置以允许该应用使用你的相机。";
            this.label_permission_info2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_permission_info2.Visible = false;
            // 
            // button1
            // 
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button1.ImageIndex = 0;
            this.button1.ImageList = this.imageList_Camera;
            this.button1.Location = new System.Drawing.Point(12, 42);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(39, 39);
            this.button1.TabIndex = 25;
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button1_MouseDown);
            this.button1.MouseLeave += new System.EventHandler(this.button1_MouseLeave);
            this.button1.MouseHover += new System.EventHandler(this.button1_MouseHover);
            this.button1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button1_MouseUp);
            // 
            // imageList_Camera
            // 
            this.imageList_Camera.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Camera.ImageStream")));
            this.imageList_Camera.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Camera.Images.SetKeyName(0, "ChangeCamera1.png");
            this.imageList_Camera.Images.SetKeyName(1, "ChangeCamera2.png");
            this.imageList_Camera.Images.SetKeyName(2, "ChangeCamera3.png");
            // 
            // label_permission_info3
            // 
            this.label_permission_info3.AutoSize = true;
            this.label_permission_info3.BackColor = System.Drawing.Color.Transparent;
            this.label_permission_info3.Font = new System.Drawing.Font("思源黑体 CN", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_permission_info3.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label_permission_info3.Location = new System.Drawing.Point(121, 288);
            this.label_permission_info3.Name = "label_permission_info3";
            this.label_permission_info3.Size = new System.Drawing.Size(400, 44);
            this.label_permission_info3.TabIndex = 26;
            this.label_permission_info3.Text = "相机设备已经被其他应用占用，请关闭占用相机的应用，并\r\n重试打开此功能。";
            this.label_permission_info3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_permission_info3.Visible = false;
            // 
            // Form_Camera2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.WindowText;
            this.ClientSize = new System.Drawing.Size(640, 592);
            this.Controls.Add(this.label_permission_info2);
            this.Controls.Add(this.label_permission_info3);
            this.Controls.Add(this.label_permission_info1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox_video);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Camera2";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Windows 10 神州网信政府版 摄像头输入";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_Camera2_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_video)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_video;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.ImageList imageList_Close;
        private System.Windows.Forms.Label label_permission_info1;
        private System.Windows.Forms.Label label_permission_info2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ImageList imageList_Camera;
        private System.Windows.Forms.Label label_permission_info3;

    }
}
