/*
 * Signs in to an Exchange mailbox over EWS on a background thread. loginButton_Click disables the
 * inputs with SetBusy and starts loginThread with the URI, user and password. Login creates the
 * client and reports back through BeginInvoke. On success the form closes with OK; on a
 * WebException its message is shown and the inputs are enabled again.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Net;
using Aspose.Email.Clients.Exchange.WebService;

public sealed partial class ExchangeLoginForm : Form
{
	private sealed class LoginFailure
	{
		public WebException Error;

		public ExchangeLoginForm Form;
	}

	private IEWSClient client;

	private string userName;

	private bool loggedIn;

	private Thread loginThread;

	private IContainer components;

	private PictureBox logoPictureBox;

	private Label label1;

	private Label label2;

	private TextBox textBox1;

	private Button loginButton;

	private TextBox textBox2;

	private Label label3;

	private TextBox textBox3;

	[DebuggerNonUserCode]
	public ExchangeLoginForm()
	{
		this.InitializeComponent();
		this.SetBusy(false);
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

	private void SetBusy(bool busy)
	{
		this.textBox1.Enabled = !busy;
		this.textBox2.Enabled = !busy;
		this.textBox3.Enabled = !busy;
		this.loginButton.Enabled = !busy;
		this.Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
	}

	private void loginButton_Click(object sender, EventArgs e)
	{
		this.SetBusy(true);
		// The texts are copied into locals on the UI thread, so the lambda never reads controls
		// from loginThread.
		string mailboxUri = this.textBox1.Text;
		string user = this.textBox2.Text;
		string password = this.textBox3.Text;
		this.loginThread = new Thread(() => this.Login(mailboxUri, user, password));
		// As a background thread it does not keep the process alive if the application exits
		// during a slow login.
		this.loginThread.IsBackground = true;
		this.loginThread.Start();
	}

	/// <summary>
	/// Runs on loginThread; the outcome goes back to the form's thread.
	/// </summary>
	private void Login(string mailboxUri, string user, string password)
	{
		try
		{
			// client, userName and loggedIn are all set before LoginSucceeded is queued, so they
			// are in place by the time the form closes with OK.
			this.client = EWSClient.GetEWSClient(mailboxUri, user, password);
			this.userName = user;
			this.loggedIn = true;
			this.BeginInvoke(new MethodInvoker(this.LoginSucceeded));
		}
		catch (WebException ex)
		{
			LoginFailure failure = new LoginFailure();
			failure.Error = ex;
			failure.Form = this;
			this.BeginInvoke(new Action<LoginFailure>(ExchangeLoginForm.ShowLoginFailure), failure);
		}
	}

	private void LoginSucceeded()
	{
		this.DialogResult = DialogResult.OK;
	}

	private static void ShowLoginFailure(LoginFailure failure)
	{
		MessageBox.Show(failure.Form, failure.Error.Message, failure.Form.Text);
		failure.Form.SetBusy(false);
	}
}
