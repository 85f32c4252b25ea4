namespace NorviLio
{
    partial class Form_SignInput
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_SignInput));
            this.label_title = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.maskedTextBox_Key1 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key2 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key3 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key4 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key6 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key7 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key8 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key9 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key5 = new System.Windows.Forms.MaskedTextBox();
            this.maskedTextBox_Key10 = new System.Windows.Forms.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label_OK = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.label_error = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label_pre = new System.Windows.Forms.Label();
            this.label_gif = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_camera = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_scaner = new System.Windows.Forms.ToolStripMenuItem();
            this.button2 = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_title
            // 
            this.label_title.AutoSize = true;
            this.label_title.Font = new System.Drawing.Font("思源黑体 CN", 20F);
            this.label_title.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label_title.Location = new System.Drawing.Point(23, 22);
            this.label_title.Name = "label_title";
            this.label_title.Size = new System.Drawing.Size(206, 39);
            this.label_title.TabIndex = 3;
            this.label_title.Text = "输入离线激活码";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label1.Location = new System.Drawing.Point(26, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(668, 52);
            this.label1.TabIndex = 4;
            this.label1.Text = "离线激活码由CMGE激活助手返回，可以使用扫描枪扫描CMGE激活助手中二维码格\r\n" +
    "式的离线激活码进行输入。";
            // 
            // maskedTextBox_Key1
            // 
            this.maskedTextBox_Key1.AsciiOnly = true;
            this.maskedTextBox_Key1.BackColor = System.Drawing.SystemColors.Window;
            this.maskedTextBox_Key1.Font = new System.Drawing.Font("思源黑体 CN", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.maskedTextBox_Key1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key1.Location = new System.Drawing.Point(30, 137);
            this.maskedTextBox_Key1.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key1.Name = "maskedTextBox_Key1";
            this.maskedTextBox_Key1.PromptChar = '*';
            this.maskedTextBox_Key1.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key1.TabIndex = 0;
            this.maskedTextBox_Key1.TextChanged += new System.EventHandler(this.maskedTextBox_Key1_TextChanged);
            this.maskedTextBox_Key1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key1_KeyDown);
            // 
            // maskedTextBox_Key2
            // 
            this.maskedTextBox_Key2.AsciiOnly = true;
            this.maskedTextBox_Key2.Font = new System.Drawing.Font("思源黑体 CN", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.maskedTextBox_Key2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key2.Location = new System.Drawing.Point(167, 137);
            this.maskedTextBox_Key2.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key2.Name = "maskedTextBox_Key2";
            this.maskedTextBox_Key2.PromptChar = '*';
            this.maskedTextBox_Key2.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key2.TabIndex = 1;
            this.maskedTextBox_Key2.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.maskedTextBox_Key2_MaskInputRejected);
            this.maskedTextBox_Key2.TextChanged += new System.EventHandler(this.maskedTextBox_Key2_TextChanged);
            this.maskedTextBox_Key2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key2_KeyDown);
            // 
            // maskedTextBox_Key3
            // 
            this.maskedTextBox_Key3.AsciiOnly = true;
            this.maskedTextBox_Key3.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key3.Location = new System.Drawing.Point(304, 137);
            this.maskedTextBox_Key3.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key3.Name = "maskedTextBox_Key3";
            this.maskedTextBox_Key3.PromptChar = '*';
            this.maskedTextBox_Key3.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key3.TabIndex = 2;
            this.maskedTextBox_Key3.TextChanged += new System.EventHandler(this.maskedTextBox_Key3_TextChanged);
            this.maskedTextBox_Key3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key3_KeyDown);
            // 
            // maskedTextBox_Key4
            // 
            this.maskedTextBox_Key4.AsciiOnly = true;
            this.maskedTextBox_Key4.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key4.Location = new System.Drawing.Point(441, 137);
            this.maskedTextBox_Key4.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key4.Name = "maskedTextBox_Key4";
            this.maskedTextBox_Key4.PromptChar = '*';
            this.maskedTextBox_Key4.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key4.TabIndex = 3;
            this.maskedTextBox_Key4.TextChanged += new System.EventHandler(this.maskedTextBox_Key4_TextChanged);
            this.maskedTextBox_Key4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key4_KeyDown);
            // 
            // maskedTextBox_Key6
            // 
            this.maskedTextBox_Key6.AsciiOnly = true;
            this.maskedTextBox_Key6.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key6.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key6.Location = new System.Drawing.Point(30, 179);
            this.maskedTextBox_Key6.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key6.Name = "maskedTextBox_Key6";
            this.maskedTextBox_Key6.PromptChar = '*';
            this.maskedTextBox_Key6.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key6.TabIndex = 5;
            this.maskedTextBox_Key6.TextChanged += new System.EventHandler(this.maskedTextBox_Key6_TextChanged);
            this.maskedTextBox_Key6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key6_KeyDown);
            // 
            // maskedTextBox_Key7
            // 
            this.maskedTextBox_Key7.AsciiOnly = true;
            this.maskedTextBox_Key7.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key7.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key7.Location = new System.Drawing.Point(167, 179);
            this.maskedTextBox_Key7.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key7.Name = "maskedTextBox_Key7";
            this.maskedTextBox_Key7.PromptChar = '*';
            this.maskedTextBox_Key7.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key7.TabIndex = 6;
            this.maskedTextBox_Key7.TextChanged += new System.EventHandler(this.maskedTextBox_Key7_TextChanged);
            this.maskedTextBox_Key7.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key7_KeyDown);
            // 
            // maskedTextBox_Key8
            // 
            this.maskedTextBox_Key8.AsciiOnly = true;
            this.maskedTextBox_Key8.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key8.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key8.Location = new System.Drawing.Point(304, 179);
            this.maskedTextBox_Key8.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key8.Name = "maskedTextBox_Key8";
            this.maskedTextBox_Key8.PromptChar = '*';
            this.maskedTextBox_Key8.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key8.TabIndex = 7;
            this.maskedTextBox_Key8.TextChanged += new System.EventHandler(this.maskedTextBox_Key8_TextChanged);
            this.maskedTextBox_Key8.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key8_KeyDown);
            // 
            // maskedTextBox_Key9
            // 
            this.maskedTextBox_Key9.AsciiOnly = true;
            this.maskedTextBox_Key9.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key9.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key9.Location = new System.Drawing.Point(441, 179);
            this.maskedTextBox_Key9.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key9.Name = "maskedTextBox_Key9";
            this.maskedTextBox_Key9.PromptChar = '*';
            this.maskedTextBox_Key9.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key9.TabIndex = 8;
            this.maskedTextBox_Key9.TextChanged += new System.EventHandler(this.maskedTextBox_Key9_TextChanged);
            this.maskedTextBox_Key9.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key9_KeyDown);
            // 
            // maskedTextBox_Key5
            // 
            this.maskedTextBox_Key5.AsciiOnly = true;
            this.maskedTextBox_Key5.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key5.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key5.Location = new System.Drawing.Point(578, 137);
            this.maskedTextBox_Key5.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key5.Name = "maskedTextBox_Key5";
            this.maskedTextBox_Key5.PromptChar = '*';
            this.maskedTextBox_Key5.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key5.TabIndex = 4;
            this.maskedTextBox_Key5.TextChanged += new System.EventHandler(this.maskedTextBox_Key5_TextChanged);
            this.maskedTextBox_Key5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key5_KeyDown);
            // 
            // maskedTextBox_Key10
            // 
            this.maskedTextBox_Key10.AsciiOnly = true;
            this.maskedTextBox_Key10.Font = new System.Drawing.Font("思源黑体 CN", 14.25F);
            this.maskedTextBox_Key10.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.maskedTextBox_Key10.Location = new System.Drawing.Point(578, 179);
            this.maskedTextBox_Key10.Mask = "AAAAAAAAAA";
            this.maskedTextBox_Key10.Name = "maskedTextBox_Key10";
            this.maskedTextBox_Key10.PromptChar = '*';
            this.maskedTextBox_Key10.Size = new System.Drawing.Size(110, 35);
            this.maskedTextBox_Key10.TabIndex = 9;
            this.maskedTextBox_Key10.TextChanged += new System.EventHandler(this.maskedTextBox_Key10_TextChanged);
            this.maskedTextBox_Key10.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBox_Key10_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label2.Location = new System.Drawing.Point(146, 137);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 26);
            this.label2.TabIndex = 16;
            this.label2.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label3.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label3.Location = new System.Drawing.Point(283, 137);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 26);
            this.label3.TabIndex = 17;
            this.label3.Text = "-";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label4.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label4.Location = new System.Drawing.Point(419, 137);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(18, 26);
            this.label4.TabIndex = 18;
            this.label4.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label5.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label5.Location = new System.Drawing.Point(556, 137);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(18, 26);
            this.label5.TabIndex = 19;
            this.label5.Text = "-";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label6.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label6.Location = new System.Drawing.Point(146, 179);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(18, 26);
            this.label6.TabIndex = 20;
            this.label6.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label7.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label7.Location = new System.Drawing.Point(283, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(18, 26);
            this.label7.TabIndex = 21;
            this.label7.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label8.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label8.Location = new System.Drawing.Point(419, 179);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(18, 26);
            this.label8.TabIndex = 22;
            this.label8.Text = "-";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("思源黑体 CN", 13F);
            this.label9.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label9.Location = new System.Drawing.Point(556, 179);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(18, 26);
            this.label9.TabIndex = 23;
            this.label9.Text = "-";
            // 
            // label_OK
            // 
            this.label_OK.AutoSize = true;
            this.label_OK.Font = new System.Drawing.Font("思源黑体 CN", 9F);
            this.label_OK.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label_OK.Location = new System.Drawing.Point(507, 288);
            this.label_OK.Name = "label_OK";
            this.label_OK.Size = new System.Drawing.Size(32, 17);
            this.label_OK.TabIndex = 26;
            this.label_OK.Text = "确定";
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.FlatAppearance.BorderSize = 2;
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Cancel.Font = new System.Drawing.Font("思源黑体 CN", 9F);
            this.button_Cancel.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button_Cancel.Location = new System.Drawing.Point(595, 281);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(90, 30);
            this.button_Cancel.TabIndex = 12;
            this.button_Cancel.TabStop = false;
            this.button_Cancel.Text = "退出";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.Enabled = false;
            this.button_OK.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.button_OK.FlatAppearance.BorderSize = 2;
            this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_OK.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button_OK.Location = new System.Drawing.Point(476, 281);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(90, 30);
            this.button_OK.TabIndex = 10;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.EnabledChanged += new System.EventHandler(this.button_OK_EnabledChanged);
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // label_error
            // 
            this.label_error.AutoSize = true;
            this.label_error.Font = new System.Drawing.Font("思源黑体 CN", 11.5F);
            this.label_error.ForeColor = System.Drawing.Color.Yellow;
            this.label_error.Location = new System.Drawing.Point(26, 225);
            this.label_error.Name = "label_error";
            this.label_error.Size = new System.Drawing.Size(410, 46);
            this.label_error.TabIndex = 27;
            this.label_error.Text = "注意：\r\n离线激活码包含数字和大小写字母，请注意易混淆字符。";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.FlatAppearance.BorderSize = 2;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button1.Location = new System.Drawing.Point(357, 281);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 30);
            this.button1.TabIndex = 11;
            this.button1.Text = "上一步";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.EnabledChanged += new System.EventHandler(this.button1_EnabledChanged);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label_pre
            // 
            this.label_pre.AutoSize = true;
            this.label_pre.Font = new System.Drawing.Font("思源黑体 CN", 9F);
            this.label_pre.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label_pre.Location = new System.Drawing.Point(381, 288);
            this.label_pre.Name = "label_pre";
            this.label_pre.Size = new System.Drawing.Size(44, 17);
            this.label_pre.TabIndex = 29;
            this.label_pre.Text = "上一步";
            this.label_pre.Visible = false;
            // 
            // label_gif
            // 
            this.label_gif.AutoSize = true;
            this.label_gif.Image = global::NorviLio.Properties.Resources.load3;
            this.label_gif.Location = new System.Drawing.Point(303, 277);
            this.label_gif.Name = "label_gif";
            this.label_gif.Size = new System.Drawing.Size(41, 36);
            this.label_gif.TabIndex = 28;
            this.label_gif.Text = "      \r\n      \r\n      ";
            this.label_gif.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_camera,
            this.ToolStripMenuItem_scaner});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 48);
            // 
            // ToolStripMenuItem_camera
            // 
            this.ToolStripMenuItem_camera.Enabled = false;
            this.ToolStripMenuItem_camera.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_camera.Image")));
            this.ToolStripMenuItem_camera.Name = "ToolStripMenuItem_camera";
            this.ToolStripMenuItem_camera.Size = new System.Drawing.Size(160, 22);
            this.ToolStripMenuItem_camera.Text = "使用摄像头输入";
            this.ToolStripMenuItem_camera.Visible = false;
            this.ToolStripMenuItem_camera.Click += new System.EventHandler(this.ToolStripMenuItem_camera_Click);
            // 
            // ToolStripMenuItem_scaner
            // 
            this.ToolStripMenuItem_scaner.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItem_scaner.Image")));
            this.ToolStripMenuItem_scaner.Name = "ToolStripMenuItem_scaner";
            this.ToolStripMenuItem_scaner.Size = new System.Drawing.Size(160, 22);
            this.ToolStripMenuItem_scaner.Text = "使用扫描枪输入";
            this.ToolStripMenuItem_scaner.Click += new System.EventHandler(this.ToolStripMenuItem_scaner_Click);
            // 
            // button2
            // 
            this.button2.Enabled = false;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("思源黑体 CN", 10.5F);
            this.button2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button2.Location = new System.Drawing.Point(575, 31);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(128, 30);
            this.button2.TabIndex = 31;
            this.button2.Text = "更多输入方式";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button2_KeyDown);
            // 
            // Form_SignInput
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(114)))), ((int)(((byte)(174)))));
            this.ClientSize = new System.Drawing.Size(716, 324);
            this.ControlBox = false;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label_pre);
            this.Controls.Add(this.label_gif);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label_error);
            this.Controls.Add(this.label_OK);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.maskedTextBox_Key10);
            this.Controls.Add(this.maskedTextBox_Key5);
            this.Controls.Add(this.maskedTextBox_Key9);
            this.Controls.Add(this.maskedTextBox_Key8);
            this.Controls.Add(this.maskedTextBox_Key7);
            this.Controls.Add(this.maskedTextBox_Key6);
            this.Controls.Add(this.maskedTextBox_Key4);
            this.Controls.Add(this.maskedTextBox_Key3);
            this.Controls.Add(this.maskedTextBox_Key2);
            this.Controls.Add(this.maskedTextBox_Key1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SignInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Windows 10 远帆政府版 离线激活码输入";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_title;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key1;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key2;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key3;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key4;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key6;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key7;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key8;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key9;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key5;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_Key10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Label label_error;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label_gif;
        private System.Windows.Forms.Label label_pre;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_camera;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_scaner;
    }
}
