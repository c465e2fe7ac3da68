/*
 * Takes a licence key from the user and activates it through TLLInterface without blocking the UI.
 * The click handler packs the form and key into an ActivationState and queues Activate on the
 * thread pool. Activate wraps the server's result with that state in an ActivationRequest and
 * marshals it back with BeginInvoke. ShowActivationResult then reports the message and sets an OK
 * result on success.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using TreeksLicensingLibrary2.EasyIntegration;

public sealed partial class ActivationForm : Form
{
	private sealed class ActivationState
	{
		public ActivationForm Form;

		public string Key;
	}

	private sealed class ActivationRequest
	{
		public ActivationResult Result;

		public ActivationState State;
	}

	private IContainer components;

	internal GroupBox keyGroup;

	internal TextBox keyBox;

	internal Label keyLabel;

	internal Button activateButton;

	private Label infoLabel;

	internal GroupBox trialGroup;

	internal Label trialLabel;

	internal Button buyButton;

	private PictureBox logoPictureBox;

	private TLLInterface license = new TLLInterface(ProductInfo.GetProductData(), "YOUR_LICENSE_KEY", false);

	[DebuggerNonUserCode]
	public ActivationForm()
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

	private void activateButton_Click(object sender, EventArgs e)
	{
		ActivationState state = new ActivationState();
		state.Form = this;
		// The key is read here on the UI thread, because the worker thread must not touch the
		// TextBox.
		state.Key = this.keyBox.Text;
		ThreadPool.QueueUserWorkItem(ActivationForm.Activate, state);
	}

	/// <summary>
	/// Runs off the UI thread: asks the licence server, then hands the result back to the form's
	/// thread.
	/// </summary>
	private static void Activate(object state)
	{
		ActivationRequest request = new ActivationRequest();
		request.State = (ActivationState)state;
		request.Result = request.State.Form.license.ActivateLicense(request.State.Key);
		request.State.Form.BeginInvoke(new Action<ActivationRequest>(ActivationForm.ShowActivationResult), request);
	}

	private static void ShowActivationResult(ActivationRequest request)
	{
		MessageBox.Show(request.State.Form, request.Result.Message, request.State.Form.Text);
		if (request.Result.Success)
		{
			// Setting DialogResult closes a form shown with ShowDialog; on failure it stays open
			// so another key can be tried.
			request.State.Form.DialogResult = DialogResult.OK;
		}
	}
}
