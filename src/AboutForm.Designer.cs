using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

partial class AboutForm
{
	private void InitializeComponent()
	{
		this.headerPanel = new Panel();
		this.logoPictureBox = new PictureBox();
		this.contentPanel = new Panel();
		this.label1 = new Label();
		this.label2 = new Label();
		this.label3 = new Label();
		this.label4 = new Label();
		this.label5 = new Label();
		this.label6 = new Label();
		this.label7 = new Label();
		this.linkLabel1 = new LinkLabel();
		this.linkLabel2 = new LinkLabel();
		this.linkLabel3 = new LinkLabel();
		this.linkLabel4 = new LinkLabel();
		this.headerPanel.SuspendLayout();
		((ISupportInitialize)this.logoPictureBox).BeginInit();
		this.contentPanel.SuspendLayout();
		this.SuspendLayout();
		// headerPanel
		this.headerPanel.Controls.Add(this.logoPictureBox);
		this.headerPanel.Dock = DockStyle.Top;
		this.headerPanel.Location = new Point(0, 0);
		this.headerPanel.Name = "headerPanel";
		this.headerPanel.Size = new Size(400, 72);
		this.headerPanel.TabIndex = 0;
		// logoPictureBox
		this.logoPictureBox.Location = new Point(12, 8);
		this.logoPictureBox.Name = "logoPictureBox";
		this.logoPictureBox.Size = new Size(200, 56);
		this.logoPictureBox.TabIndex = 0;
		this.logoPictureBox.TabStop = false;
		// contentPanel
		this.contentPanel.Controls.Add(this.label1);
		this.contentPanel.Controls.Add(this.label2);
		this.contentPanel.Controls.Add(this.label3);
		this.contentPanel.Controls.Add(this.label4);
		this.contentPanel.Controls.Add(this.label5);
		this.contentPanel.Controls.Add(this.label6);
		this.contentPanel.Controls.Add(this.label7);
		this.contentPanel.Controls.Add(this.linkLabel1);
		this.contentPanel.Controls.Add(this.linkLabel2);
		this.contentPanel.Controls.Add(this.linkLabel3);
		this.contentPanel.Controls.Add(this.linkLabel4);
		this.contentPanel.Dock = DockStyle.Fill;
		this.contentPanel.Location = new Point(0, 72);
		this.contentPanel.Name = "contentPanel";
		this.contentPanel.Size = new Size(400, 290);
		this.contentPanel.TabIndex = 1;
		// label1
		this.label1.AutoSize = true;
		this.label1.Location = new Point(12, 12);
		this.label1.Name = "label1";
		this.label1.TabIndex = 0;
		this.label1.Text = "label1";
		// label2
		this.label2.AutoSize = true;
		this.label2.Location = new Point(12, 36);
		this.label2.Name = "label2";
		this.label2.TabIndex = 1;
		this.label2.Text = "label2";
		// label3
		this.label3.AutoSize = true;
		this.label3.Location = new Point(12, 60);
		this.label3.Name = "label3";
		this.label3.TabIndex = 2;
		this.label3.Text = "label3";
		// label4
		this.label4.AutoSize = true;
		this.label4.Location = new Point(12, 84);
		this.label4.Name = "label4";
		this.label4.TabIndex = 3;
		this.label4.Text = "label4";
		// label5
		this.label5.AutoSize = true;
		this.label5.Location = new Point(12, 108);
		this.label5.Name = "label5";
		this.label5.TabIndex = 4;
		this.label5.Text = "label5";
		// label6
		this.label6.AutoSize = true;
		this.label6.Location = new Point(12, 132);
		this.label6.Name = "label6";
		this.label6.TabIndex = 5;
		this.label6.Text = "label6";
		// label7
		this.label7.AutoSize = true;
		this.label7.Location = new Point(12, 156);
		this.label7.Name = "label7";
		this.label7.TabIndex = 6;
		this.label7.Text = "label7";
		// linkLabel1
		this.linkLabel1.AutoSize = true;
		this.linkLabel1.Location = new Point(12, 180);
		this.linkLabel1.Name = "linkLabel1";
		this.linkLabel1.TabIndex = 7;
		this.linkLabel1.TabStop = true;
		this.linkLabel1.Text = "linkLabel1";
		// linkLabel2
		this.linkLabel2.AutoSize = true;
		this.linkLabel2.Location = new Point(12, 204);
		this.linkLabel2.Name = "linkLabel2";
		this.linkLabel2.TabIndex = 8;
		this.linkLabel2.TabStop = true;
		this.linkLabel2.Text = "linkLabel2";
		// linkLabel3
		this.linkLabel3.AutoSize = true;
		this.linkLabel3.Location = new Point(12, 228);
		this.linkLabel3.Name = "linkLabel3";
		this.linkLabel3.TabIndex = 9;
		this.linkLabel3.TabStop = true;
		this.linkLabel3.Text = "linkLabel3";
		// linkLabel4
		this.linkLabel4.AutoSize = true;
		this.linkLabel4.Location = new Point(12, 252);
		this.linkLabel4.Name = "linkLabel4";
		this.linkLabel4.TabIndex = 10;
		this.linkLabel4.TabStop = true;
		this.linkLabel4.Text = "linkLabel4";
		// AboutForm
		this.ClientSize = new Size(400, 362);
		this.Controls.Add(this.contentPanel);
		this.Controls.Add(this.headerPanel);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "AboutForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "About";
		this.headerPanel.ResumeLayout(false);
		((ISupportInitialize)this.logoPictureBox).EndInit();
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.ResumeLayout(false);
	}
}
