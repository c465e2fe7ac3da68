using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

partial class ConfirmationForm
{
	private void InitializeComponent()
	{
		this.iconPictureBox = new PictureBox();
		this.titleLabel = new Label();
		this.messageLabel = new Label();
		this.yesButton = new Button();
		this.noButton = new Button();
		((ISupportInitialize)this.iconPictureBox).BeginInit();
		this.SuspendLayout();
		// iconPictureBox
		this.iconPictureBox.Location = new Point(12, 12);
		this.iconPictureBox.Name = "iconPictureBox";
		this.iconPictureBox.Size = new Size(48, 48);
		this.iconPictureBox.TabIndex = 0;
		this.iconPictureBox.TabStop = false;
		// titleLabel
		this.titleLabel.Location = new Point(72, 12);
		this.titleLabel.Name = "titleLabel";
		this.titleLabel.Size = new Size(296, 20);
		this.titleLabel.TabIndex = 1;
		this.titleLabel.Text = "Confirm";
		// messageLabel
		this.messageLabel.Location = new Point(72, 36);
		this.messageLabel.Name = "messageLabel";
		this.messageLabel.Size = new Size(296, 48);
		this.messageLabel.TabIndex = 2;
		this.messageLabel.Text = "Do you want to continue?";
		// yesButton
		this.yesButton.Location = new Point(192, 96);
		this.yesButton.Name = "yesButton";
		this.yesButton.Size = new Size(84, 28);
		this.yesButton.TabIndex = 3;
		this.yesButton.Text = "Yes";
		this.yesButton.Click += new EventHandler(this.yesButton_Click);
		// noButton
		this.noButton.Location = new Point(284, 96);
		this.noButton.Name = "noButton";
		this.noButton.Size = new Size(84, 28);
		this.noButton.TabIndex = 4;
		this.noButton.Text = "No";
		this.noButton.Click += new EventHandler(this.noButton_Click);
		// ConfirmationForm
		this.ClientSize = new Size(380, 136);
		this.Controls.Add(this.iconPictureBox);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.messageLabel);
		this.Controls.Add(this.yesButton);
		this.Controls.Add(this.noButton);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ConfirmationForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Confirmation";
		((ISupportInitialize)this.iconPictureBox).EndInit();
		this.ResumeLayout(false);
	}
}
