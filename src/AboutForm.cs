/*
 * Holds the control fields of an about dialog; the constructor builds them through
 * InitializeComponent, and Dispose releases the components container before the base form's own
 * cleanup.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

public sealed partial class AboutForm : Form
{
	private IContainer components;

	private Panel headerPanel;

	private PictureBox logoPictureBox;

	private Panel contentPanel;

	private LinkLabel linkLabel1;

	private Label label1;

	private LinkLabel linkLabel2;

	private LinkLabel linkLabel3;

	private LinkLabel linkLabel4;

	private Label label2;

	private Label label3;

	private Label label4;

	private Label label5;

	private Label label6;

	private Label label7;

	[DebuggerNonUserCode]
	public AboutForm()
	{
		this.InitializeComponent();
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		// Components are released only on an explicit Dispose, not from a finalizer.
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
}
