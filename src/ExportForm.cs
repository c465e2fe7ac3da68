/*
 * Asks for an export file type and an output folder. Each radio button's CheckedChanged handler
 * stores the checked button's caption in fileType. browseButton fills pathTextBox from a folder
 * dialog, and button1 copies the path into outputPath before closing with OK.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

public sealed partial class ExportForm : Form
{
	private string outputPath;

	private string fileType;

	private object state;

	private IContainer components;

	private Label headingLabel;

	private RadioButton radioButton1;

	private Button button1;

	private Button button2;

	private FolderBrowserDialog folderBrowserDialog;

	private Label label2;

	private RadioButton radioButton2;

	private GroupBox groupBox1;

	private Label label3;

	private RadioButton radioButton3;

	private GroupBox groupBox2;

	private Button browseButton;

	private TextBox pathTextBox;

	private Button extraButton;

	private OpenFileDialog openFileDialog;

	[DebuggerNonUserCode]
	public ExportForm()
	{
		this.InitializeComponent();
		// extraButton is hidden, so the path box is widened and the browse button is moved into
		// the space it leaves.
		this.extraButton.Visible = false;
		this.pathTextBox.Size = new Size(450, 24);
		this.browseButton.Location = new Point(488, 21);
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void radioButton_CheckedChanged(object sender, EventArgs e)
	{
		RadioButton radioButton = (RadioButton)sender;
		// CheckedChanged also fires for the button losing its check; this test keeps fileType from
		// taking that button's caption.
		if (radioButton.Checked)
		{
			this.fileType = radioButton.Text;
		}
	}

	private void browseButton_Click(object sender, EventArgs e)
	{
		if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
		{
			this.pathTextBox.Text = this.folderBrowserDialog.SelectedPath;
		}
	}

	private void button1_Click(object sender, EventArgs e)
	{
		this.outputPath = this.pathTextBox.Text;
		this.DialogResult = DialogResult.OK;
	}

	private void button2_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}
}
