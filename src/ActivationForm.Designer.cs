using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

partial class ActivationForm
{
	private void InitializeComponent()
	{
		this.logoPictureBox = new PictureBox();
		this.infoLabel = new Label();
		this.keyGroup = new GroupBox();
		this.keyLabel = new Label();
		this.keyBox = new TextBox();
		this.activateButton = new Button();
		this.trialGroup = new GroupBox();
		this.trialLabel = new Label();
		this.buyButton = new Button();
		((ISupportInitialize)this.logoPictureBox).BeginInit();
		this.keyGroup.SuspendLayout();
		this.trialGroup.SuspendLayout();
		this.SuspendLayout();
		// logoPictureBox
		this.logoPictureBox.Location = new Point(12, 12);
		this.logoPictureBox.Name = "logoPictureBox";
		this.logoPictureBox.Size = new Size(200, 56);
		this.logoPictureBox.TabIndex = 0;
		this.logoPictureBox.TabStop = false;
		// infoLabel
		this.infoLabel.Location = new Point(12, 76);
		this.infoLabel.Name = "infoLabel";
		this.infoLabel.Size = new Size(436, 20);
		this.infoLabel.TabIndex = 1;
		this.infoLabel.Text = "Enter your licence key to activate.";
		// keyGroup
		this.keyGroup.Controls.Add(this.keyLabel);
		this.keyGroup.Controls.Add(this.keyBox);
		this.keyGroup.Controls.Add(this.activateButton);
		this.keyGroup.Location = new Point(12, 104);
		this.keyGroup.Name = "keyGroup";
		this.keyGroup.Size = new Size(436, 64);
		this.keyGroup.TabIndex = 2;
		this.keyGroup.TabStop = false;
		this.keyGroup.Text = "Licence";
		// keyLabel
		this.keyLabel.AutoSize = true;
		this.keyLabel.Location = new Point(12, 28);
		this.keyLabel.Name = "keyLabel";
		this.keyLabel.TabIndex = 0;
		this.keyLabel.Text = "Key:";
		// keyBox
		this.keyBox.Location = new Point(56, 25);
		this.keyBox.Name = "keyBox";
		this.keyBox.Size = new Size(266, 24);
		this.keyBox.TabIndex = 1;
		// activateButton
		this.activateButton.Location = new Point(332, 24);
		this.activateButton.Name = "activateButton";
		this.activateButton.Size = new Size(92, 26);
		this.activateButton.TabIndex = 2;
		this.activateButton.Text = "Activate";
		this.activateButton.Click += new EventHandler(this.activateButton_Click);
		// trialGroup
		this.trialGroup.Controls.Add(this.trialLabel);
		this.trialGroup.Controls.Add(this.buyButton);
		this.trialGroup.Location = new Point(12, 176);
		this.trialGroup.Name = "trialGroup";
		this.trialGroup.Size = new Size(436, 64);
		this.trialGroup.TabIndex = 3;
		this.trialGroup.TabStop = false;
		this.trialGroup.Text = "Trial";
		// trialLabel
		this.trialLabel.Location = new Point(12, 28);
		this.trialLabel.Name = "trialLabel";
		this.trialLabel.Size = new Size(310, 20);
		this.trialLabel.TabIndex = 0;
		this.trialLabel.Text = "trialLabel";
		// buyButton
		this.buyButton.Location = new Point(332, 24);
		this.buyButton.Name = "buyButton";
		this.buyButton.Size = new Size(92, 26);
		this.buyButton.TabIndex = 1;
		this.buyButton.Text = "Buy";
		// ActivationForm
		this.ClientSize = new Size(460, 252);
		this.Controls.Add(this.logoPictureBox);
		this.Controls.Add(this.infoLabel);
		this.Controls.Add(this.keyGroup);
		this.Controls.Add(this.trialGroup);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ActivationForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Activation";
		((ISupportInitialize)this.logoPictureBox).EndInit();
		this.keyGroup.ResumeLayout(false);
		this.keyGroup.PerformLayout();
		this.trialGroup.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
