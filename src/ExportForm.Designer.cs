using System;
using System.Drawing;
using System.Windows.Forms;

partial class ExportForm
{
	private void InitializeComponent()
	{
		this.headingLabel = new Label();
		this.groupBox1 = new GroupBox();
		this.label2 = new Label();
		this.radioButton1 = new RadioButton();
		this.radioButton2 = new RadioButton();
		this.radioButton3 = new RadioButton();
		this.groupBox2 = new GroupBox();
		this.pathTextBox = new TextBox();
		this.browseButton = new Button();
		this.extraButton = new Button();
		this.label3 = new Label();
		this.button1 = new Button();
		this.button2 = new Button();
		this.folderBrowserDialog = new FolderBrowserDialog();
		this.openFileDialog = new OpenFileDialog();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.SuspendLayout();
		// headingLabel
		this.headingLabel.AutoSize = true;
		this.headingLabel.Location = new Point(12, 12);
		this.headingLabel.Name = "headingLabel";
		this.headingLabel.TabIndex = 0;
		this.headingLabel.Text = "Export";
		// groupBox1
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.radioButton1);
		this.groupBox1.Controls.Add(this.radioButton2);
		this.groupBox1.Controls.Add(this.radioButton3);
		this.groupBox1.Location = new Point(12, 40);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new Size(600, 60);
		this.groupBox1.TabIndex = 1;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "File type";
		// label2
		this.label2.AutoSize = true;
		this.label2.Location = new Point(16, 26);
		this.label2.Name = "label2";
		this.label2.TabIndex = 0;
		this.label2.Text = "Save as:";
		// radioButton1
		this.radioButton1.AutoSize = true;
		this.radioButton1.Location = new Point(100, 24);
		this.radioButton1.Name = "radioButton1";
		this.radioButton1.TabIndex = 1;
		this.radioButton1.Text = "PST";
		this.radioButton1.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
		// Checked after the handler is attached, so the default file type is chosen too.
		this.radioButton1.Checked = true;
		// radioButton2
		this.radioButton2.AutoSize = true;
		this.radioButton2.Location = new Point(220, 24);
		this.radioButton2.Name = "radioButton2";
		this.radioButton2.TabIndex = 2;
		this.radioButton2.Text = "EML";
		this.radioButton2.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
		// radioButton3
		this.radioButton3.AutoSize = true;
		this.radioButton3.Location = new Point(340, 24);
		this.radioButton3.Name = "radioButton3";
		this.radioButton3.TabIndex = 3;
		this.radioButton3.Text = "MSG";
		this.radioButton3.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
		// groupBox2
		this.groupBox2.Controls.Add(this.pathTextBox);
		this.groupBox2.Controls.Add(this.browseButton);
		this.groupBox2.Controls.Add(this.extraButton);
		this.groupBox2.Controls.Add(this.label3);
		this.groupBox2.Location = new Point(12, 108);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new Size(600, 84);
		this.groupBox2.TabIndex = 2;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Output folder";
		// pathTextBox
		this.pathTextBox.Location = new Point(16, 22);
		this.pathTextBox.Name = "pathTextBox";
		this.pathTextBox.Size = new Size(330, 24);
		this.pathTextBox.TabIndex = 0;
		// browseButton
		this.browseButton.Location = new Point(352, 21);
		this.browseButton.Name = "browseButton";
		this.browseButton.Size = new Size(90, 26);
		this.browseButton.TabIndex = 1;
		this.browseButton.Text = "Browse...";
		this.browseButton.Click += new EventHandler(this.browseButton_Click);
		// extraButton
		this.extraButton.Location = new Point(448, 21);
		this.extraButton.Name = "extraButton";
		this.extraButton.Size = new Size(130, 26);
		this.extraButton.TabIndex = 2;
		this.extraButton.Text = "extraButton";
		// label3
		this.label3.AutoSize = true;
		this.label3.Location = new Point(16, 56);
		this.label3.Name = "label3";
		this.label3.TabIndex = 3;
		this.label3.Text = "The exported files are saved in this folder.";
		// button1
		this.button1.Location = new Point(428, 204);
		this.button1.Name = "button1";
		this.button1.Size = new Size(88, 28);
		this.button1.TabIndex = 3;
		this.button1.Text = "OK";
		this.button1.Click += new EventHandler(this.button1_Click);
		// button2
		this.button2.Location = new Point(524, 204);
		this.button2.Name = "button2";
		this.button2.Size = new Size(88, 28);
		this.button2.TabIndex = 4;
		this.button2.Text = "Cancel";
		this.button2.Click += new EventHandler(this.button2_Click);
		// ExportForm
		this.ClientSize = new Size(624, 244);
		this.Controls.Add(this.headingLabel);
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.groupBox2);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.button2);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ExportForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Export";
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
