/*
 * A yes/no dialog: each button sets DialogResult, which ends a ShowDialog call, and the Yes button
 * also sets confirmed to true for callers that read the form's state.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

public sealed partial class ConfirmationForm : Form
{
	private bool confirmed;

	private IContainer components;

	private Button yesButton;

	private Button noButton;

	private PictureBox iconPictureBox;

	private Label titleLabel;

	private Label messageLabel;

	[DebuggerNonUserCode]
	public ConfirmationForm()
	{
		this.InitializeComponent();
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

	private void yesButton_Click(object sender, EventArgs e)
	{
		this.confirmed = true;
		this.DialogResult = DialogResult.Yes;
	}

	private void noButton_Click(object sender, EventArgs e)
	{
		// confirmed is not touched here, so it stays false unless Yes set it.
		this.DialogResult = DialogResult.No;
	}
}
