#define TRACE
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Net;
using Aspose.Email.Clients.Exchange.WebService;

public sealed partial class ExchangeLoginForm : Form
{
	/// <summary>
	/// Carries the web error together with the form it concerns.
	/// </summary>
	private sealed class LoginFailure
	{
		public WebException Error;

		public ExchangeLoginForm Form;

		[DebuggerNonUserCode]
		public LoginFailure()
		{
		}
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
		// Runs after InitializeComponent so the controls it touches exist; the form opens in the
		// not-busy state.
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
}
