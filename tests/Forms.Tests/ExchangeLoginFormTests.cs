/*
 * Signs ExchangeLoginForm in against a local HTTP listener that accepts only alice with password
 * secret. It then checks the form's busy state, result and fields, both on success and on refusal.
 */
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class ExchangeLoginFormTests
{
	[Fact]
	public void OpensNotBusy()
	{
		using (ExchangeLoginForm form = new ExchangeLoginForm())
		{
			form.Show();
			Assert.True(FormDriver.Control<Button>(form, "loginButton").Enabled);
			Assert.True(FormDriver.Control<TextBox>(form, "textBox3").Enabled);
		}
	}

	private static ExchangeLoginForm LogIn(string password)
	{
		// Binding port 0 lets the system pick a free loopback port, which is then released for the
		// HttpListener prefix.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/ews/";
		probe.Stop();
		using (ExchangeServerReplacement server = new ExchangeServerReplacement(prefix, "alice", "secret"))
		{
			server.Start();
			ExchangeLoginForm form = new ExchangeLoginForm();
			form.Show();
			FormDriver.Control<TextBox>(form, "textBox1").Text = prefix;
			FormDriver.Control<TextBox>(form, "textBox2").Text = "alice";
			FormDriver.Control<TextBox>(form, "textBox3").Text = password;
			FormDriver.Click(form, "loginButton");
			// The button is already disabled right after the click, so the sign-in runs while the
			// loop keeps pumping messages.
			Assert.False(FormDriver.Control<Button>(form, "loginButton").Enabled);
			// Ends on success (OK) or on failure (button enabled again); the listener is disposed
			// only after this returns.
			FormDriver.PumpUntil(() => form.DialogResult == DialogResult.OK || FormDriver.Control<Button>(form, "loginButton").Enabled);
			return form;
		}
	}

	[Fact]
	public void LoginWithTheRightAccountClosesWithOk()
	{
		using (ExchangeLoginForm form = LogIn("secret"))
		{
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.True(FormDriver.Field<bool>(form, "loggedIn"));
			Assert.Equal("alice", FormDriver.Field<string>(form, "userName"));
			Assert.NotNull(FormDriver.Field<object>(form, "client"));
		}
	}

	[Fact]
	public void LoginWithAWrongPasswordReportsTheFailureAndIsNotBusyAgain()
	{
		using (ExchangeLoginForm form = LogIn("wrong"))
		{
			// Exactly one message box must appear, and its text must carry the 401 status that the
			// listener sends for a wrong password.
			Assert.Contains("401", Assert.Single(FormDriver.ShownMessages));
			Assert.Equal(DialogResult.None, form.DialogResult);
			Assert.False(FormDriver.Field<bool>(form, "loggedIn"));
			Assert.True(FormDriver.Control<TextBox>(form, "textBox1").Enabled);
		}
	}
}
