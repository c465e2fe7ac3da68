using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

partial class ExchangeExportForm
{
	private void InitializeComponent()
	{
		this.components = new Container();
		this.splitContainer = new SplitContainer();
		this.folderTree = new TreeView();
		this.groupBox1 = new GroupBox();
		this.radioButton1 = new RadioButton();
		this.radioButton2 = new RadioButton();
		this.groupBox2 = new GroupBox();
		this.checkBox1 = new CheckBox();
		this.label1 = new Label();
		this.dateTimePicker1 = new DateTimePicker();
		this.label2 = new Label();
		this.dateTimePicker2 = new DateTimePicker();
		this.groupBox3 = new GroupBox();
		this.label3 = new Label();
		this.textBox1 = new TextBox();
		this.button3 = new Button();
		this.checkBox2 = new CheckBox();
		this.groupBox4 = new GroupBox();
		this.checkBox3 = new CheckBox();
		this.textBox2 = new TextBox();
		this.checkBox4 = new CheckBox();
		this.textBox3 = new TextBox();
		this.checkBox5 = new CheckBox();
		this.textBox4 = new TextBox();
		this.label4 = new Label();
		this.textBox5 = new TextBox();
		this.radioButton3 = new RadioButton();
		this.radioButton4 = new RadioButton();
		this.radioButton5 = new RadioButton();
		this.button1 = new Button();
		this.button2 = new Button();
		this.folderBrowserDialog = new FolderBrowserDialog();
		this.imageList = new ImageList(this.components);
		((ISupportInitialize)this.splitContainer).BeginInit();
		this.splitContainer.Panel1.SuspendLayout();
		this.splitContainer.Panel2.SuspendLayout();
		this.splitContainer.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.groupBox3.SuspendLayout();
		this.groupBox4.SuspendLayout();
		this.SuspendLayout();
		// splitContainer
		this.splitContainer.Dock = DockStyle.Fill;
		this.splitContainer.Location = new Point(0, 0);
		this.splitContainer.Name = "splitContainer";
		this.splitContainer.Panel1.Controls.Add(this.folderTree);
		this.splitContainer.Panel2.Controls.Add(this.groupBox1);
		this.splitContainer.Panel2.Controls.Add(this.groupBox2);
		this.splitContainer.Panel2.Controls.Add(this.groupBox3);
		this.splitContainer.Panel2.Controls.Add(this.checkBox2);
		this.splitContainer.Panel2.Controls.Add(this.groupBox4);
		this.splitContainer.Panel2.Controls.Add(this.button1);
		this.splitContainer.Panel2.Controls.Add(this.button2);
		this.splitContainer.Size = new Size(820, 516);
		this.splitContainer.SplitterDistance = 260;
		this.splitContainer.TabIndex = 0;
		// folderTree
		this.folderTree.Dock = DockStyle.Fill;
		this.folderTree.HideSelection = false;
		this.folderTree.Location = new Point(0, 0);
		this.folderTree.Name = "folderTree";
		this.folderTree.Size = new Size(260, 516);
		this.folderTree.TabIndex = 0;
		this.folderTree.AfterSelect += new TreeViewEventHandler(this.folderTree_AfterSelect);
		// groupBox1
		this.groupBox1.Controls.Add(this.radioButton1);
		this.groupBox1.Controls.Add(this.radioButton2);
		this.groupBox1.Location = new Point(12, 12);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new Size(516, 56);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "groupBox1";
		// radioButton1
		this.radioButton1.AutoSize = true;
		this.radioButton1.Checked = true;
		this.radioButton1.Location = new Point(16, 24);
		this.radioButton1.Name = "radioButton1";
		this.radioButton1.TabIndex = 0;
		this.radioButton1.TabStop = true;
		this.radioButton1.Text = "radioButton1";
		// radioButton2
		this.radioButton2.AutoSize = true;
		this.radioButton2.Location = new Point(180, 24);
		this.radioButton2.Name = "radioButton2";
		this.radioButton2.TabIndex = 1;
		this.radioButton2.Text = "radioButton2";
		// groupBox2
		this.groupBox2.Controls.Add(this.checkBox1);
		this.groupBox2.Controls.Add(this.label1);
		this.groupBox2.Controls.Add(this.dateTimePicker1);
		this.groupBox2.Controls.Add(this.label2);
		this.groupBox2.Controls.Add(this.dateTimePicker2);
		this.groupBox2.Location = new Point(12, 76);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new Size(516, 112);
		this.groupBox2.TabIndex = 1;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Date filter";
		// checkBox1
		this.checkBox1.AutoSize = true;
		this.checkBox1.Location = new Point(16, 24);
		this.checkBox1.Name = "checkBox1";
		this.checkBox1.TabIndex = 0;
		this.checkBox1.Text = "Filter by date";
		// label1
		this.label1.AutoSize = true;
		this.label1.Location = new Point(16, 54);
		this.label1.Name = "label1";
		this.label1.TabIndex = 1;
		this.label1.Text = "From:";
		// dateTimePicker1
		this.dateTimePicker1.Location = new Point(80, 50);
		this.dateTimePicker1.Name = "dateTimePicker1";
		this.dateTimePicker1.Size = new Size(220, 24);
		this.dateTimePicker1.TabIndex = 2;
		// label2
		this.label2.AutoSize = true;
		this.label2.Location = new Point(16, 84);
		this.label2.Name = "label2";
		this.label2.TabIndex = 3;
		this.label2.Text = "To:";
		// dateTimePicker2
		this.dateTimePicker2.Location = new Point(80, 80);
		this.dateTimePicker2.Name = "dateTimePicker2";
		this.dateTimePicker2.Size = new Size(220, 24);
		this.dateTimePicker2.TabIndex = 4;
		// groupBox3
		this.groupBox3.Controls.Add(this.label3);
		this.groupBox3.Controls.Add(this.textBox1);
		this.groupBox3.Controls.Add(this.button3);
		this.groupBox3.Location = new Point(12, 196);
		this.groupBox3.Name = "groupBox3";
		this.groupBox3.Size = new Size(516, 60);
		this.groupBox3.TabIndex = 2;
		this.groupBox3.TabStop = false;
		this.groupBox3.Text = "Output folder";
		// label3
		this.label3.AutoSize = true;
		this.label3.Location = new Point(16, 26);
		this.label3.Name = "label3";
		this.label3.TabIndex = 0;
		this.label3.Text = "Folder:";
		// textBox1
		this.textBox1.Location = new Point(80, 22);
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new Size(320, 24);
		this.textBox1.TabIndex = 1;
		// button3
		this.button3.Location = new Point(408, 21);
		this.button3.Name = "button3";
		this.button3.Size = new Size(92, 26);
		this.button3.TabIndex = 2;
		this.button3.Text = "Browse...";
		this.button3.Click += new EventHandler(this.button3_Click);
		// checkBox2
		this.checkBox2.AutoSize = true;
		this.checkBox2.Location = new Point(24, 264);
		this.checkBox2.Name = "checkBox2";
		this.checkBox2.TabIndex = 3;
		this.checkBox2.Text = "checkBox2";
		// groupBox4
		this.groupBox4.Controls.Add(this.checkBox3);
		this.groupBox4.Controls.Add(this.textBox2);
		this.groupBox4.Controls.Add(this.checkBox4);
		this.groupBox4.Controls.Add(this.textBox3);
		this.groupBox4.Controls.Add(this.checkBox5);
		this.groupBox4.Controls.Add(this.textBox4);
		this.groupBox4.Controls.Add(this.label4);
		this.groupBox4.Controls.Add(this.textBox5);
		this.groupBox4.Controls.Add(this.radioButton3);
		this.groupBox4.Controls.Add(this.radioButton4);
		this.groupBox4.Controls.Add(this.radioButton5);
		this.groupBox4.Location = new Point(12, 292);
		this.groupBox4.Name = "groupBox4";
		this.groupBox4.Size = new Size(516, 172);
		this.groupBox4.TabIndex = 4;
		this.groupBox4.TabStop = false;
		this.groupBox4.Text = "groupBox4";
		// checkBox3
		this.checkBox3.AutoSize = true;
		this.checkBox3.Location = new Point(16, 24);
		this.checkBox3.Name = "checkBox3";
		this.checkBox3.TabIndex = 0;
		this.checkBox3.Text = "checkBox3";
		// textBox2
		this.textBox2.Location = new Point(140, 22);
		this.textBox2.Name = "textBox2";
		this.textBox2.Size = new Size(220, 24);
		this.textBox2.TabIndex = 1;
		// checkBox4
		this.checkBox4.AutoSize = true;
		this.checkBox4.Location = new Point(16, 54);
		this.checkBox4.Name = "checkBox4";
		this.checkBox4.TabIndex = 2;
		this.checkBox4.Text = "checkBox4";
		// textBox3
		this.textBox3.Location = new Point(140, 52);
		this.textBox3.Name = "textBox3";
		this.textBox3.Size = new Size(220, 24);
		this.textBox3.TabIndex = 3;
		// checkBox5
		this.checkBox5.AutoSize = true;
		this.checkBox5.Location = new Point(16, 84);
		this.checkBox5.Name = "checkBox5";
		this.checkBox5.TabIndex = 4;
		this.checkBox5.Text = "checkBox5";
		// textBox4
		this.textBox4.Location = new Point(140, 82);
		this.textBox4.Name = "textBox4";
		this.textBox4.Size = new Size(220, 24);
		this.textBox4.TabIndex = 5;
		// label4
		this.label4.AutoSize = true;
		this.label4.Location = new Point(16, 114);
		this.label4.Name = "label4";
		this.label4.TabIndex = 6;
		this.label4.Text = "label4";
		// textBox5
		this.textBox5.Location = new Point(140, 112);
		this.textBox5.Name = "textBox5";
		this.textBox5.Size = new Size(220, 24);
		this.textBox5.TabIndex = 7;
		// radioButton3
		this.radioButton3.AutoSize = true;
		this.radioButton3.Checked = true;
		this.radioButton3.Location = new Point(16, 142);
		this.radioButton3.Name = "radioButton3";
		this.radioButton3.TabIndex = 8;
		this.radioButton3.TabStop = true;
		this.radioButton3.Text = "radioButton3";
		// radioButton4
		this.radioButton4.AutoSize = true;
		this.radioButton4.Location = new Point(180, 142);
		this.radioButton4.Name = "radioButton4";
		this.radioButton4.TabIndex = 9;
		this.radioButton4.Text = "radioButton4";
		// radioButton5
		this.radioButton5.AutoSize = true;
		this.radioButton5.Location = new Point(344, 142);
		this.radioButton5.Name = "radioButton5";
		this.radioButton5.TabIndex = 10;
		this.radioButton5.Text = "radioButton5";
		// button1
		this.button1.Location = new Point(340, 476);
		this.button1.Name = "button1";
		this.button1.Size = new Size(88, 28);
		this.button1.TabIndex = 5;
		this.button1.Text = "Export";
		this.button1.Click += new EventHandler(this.button1_Click);
		// button2
		this.button2.Location = new Point(440, 476);
		this.button2.Name = "button2";
		this.button2.Size = new Size(88, 28);
		this.button2.TabIndex = 6;
		this.button2.Text = "Cancel";
		this.button2.Click += new EventHandler(this.button2_Click);
		// imageList
		this.imageList.ColorDepth = ColorDepth.Depth32Bit;
		this.imageList.ImageSize = new Size(16, 16);
		this.imageList.TransparentColor = Color.Transparent;
		// ExchangeExportForm
		this.ClientSize = new Size(820, 516);
		this.Controls.Add(this.splitContainer);
		this.Name = "ExchangeExportForm";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Export from Exchange";
		this.Load += new EventHandler(this.ExchangeExportForm_Load);
		this.splitContainer.Panel1.ResumeLayout(false);
		this.splitContainer.Panel2.ResumeLayout(false);
		this.splitContainer.Panel2.PerformLayout();
		((ISupportInitialize)this.splitContainer).EndInit();
		this.splitContainer.ResumeLayout(false);
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.groupBox3.ResumeLayout(false);
		this.groupBox3.PerformLayout();
		this.groupBox4.ResumeLayout(false);
		this.groupBox4.PerformLayout();
		this.ResumeLayout(false);
	}
}
