using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

partial class ExchangeLoginForm
{
	private void InitializeComponent()
	{
		this.logoPictureBox = new PictureBox();
		this.label1 = new Label();
		this.textBox1 = new TextBox();
		this.label2 = new Label();
		this.textBox2 = new TextBox();
		this.label3 = new Label();
		this.textBox3 = new TextBox();
		this.loginButton = new Button();
		((ISupportInitialize)this.logoPictureBox).BeginInit();
		this.SuspendLayout();
		// logoPictureBox
		this.logoPictureBox.Location = new Point(12, 12);
		this.logoPictureBox.Name = "logoPictureBox";
		this.logoPictureBox.Size = new Size(200, 56);
		this.logoPictureBox.TabIndex = 0;
		this.logoPictureBox.TabStop = false;
		// label1
		this.label1.AutoSize = true;
		this.label1.Location = new Point(12, 84);
		this.label1.Name = "label1";
		this.label1.TabIndex = 1;
		this.label1.Text = "Mailbox URL:";
		// textBox1
		this.textBox1.Location = new Point(112, 81);
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new Size(316, 24);
		this.textBox1.TabIndex = 2;
		// label2
		this.label2.AutoSize = true;
		this.label2.Location = new Point(12, 116);
		this.label2.Name = "label2";
		this.label2.TabIndex = 3;
		this.label2.Text = "User name:";
		// textBox2
		this.textBox2.Location = new Point(112, 113);
		this.textBox2.Name = "textBox2";
		this.textBox2.Size = new Size(316, 24);
		this.textBox2.TabIndex = 4;
		// label3
		this.label3.AutoSize = true;
		this.label3.Location = new Point(12, 148);
		this.label3.Name = "label3";
		this.label3.TabIndex = 5;
		this.label3.Text = "Password:";
		// textBox3
		this.textBox3.Location = new Point(112, 145);
		this.textBox3.Name = "textBox3";
		this.textBox3.Size = new Size(316, 24);
		this.textBox3.TabIndex = 6;
		this.textBox3.UseSystemPasswordChar = true;
		// loginButton
		this.loginButton.Location = new Point(336, 184);
		this.loginButton.Name = "loginButton";
		this.loginButton.Size = new Size(92, 28);
		this.loginButton.TabIndex = 7;
		this.loginButton.Text = "Login";
		this.loginButton.Click += new EventHandler(this.loginButton_Click);
		// ExchangeLoginForm
		this.AcceptButton = this.loginButton;
		this.ClientSize = new Size(440, 224);
		this.Controls.Add(this.logoPictureBox);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.textBox2);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.textBox3);
		this.Controls.Add(this.loginButton);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ExchangeLoginForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Exchange Login";
		((ISupportInitialize)this.logoPictureBox).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
