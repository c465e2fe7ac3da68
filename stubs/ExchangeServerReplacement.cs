// Replacement for an Exchange server's mailbox URL: an HttpListener on a loopback prefix that
// answers 200 for its one account and 401 with a Basic challenge for anything else.
using System;
using System.Net;
using System.Text;
using System.Threading;

public sealed class ExchangeServerReplacement : IDisposable
{
	private readonly HttpListener listener = new HttpListener();

	private readonly string accountAuthorization;

	public ExchangeServerReplacement(string prefix, string userName, string password)
	{
		this.listener.Prefixes.Add(prefix);
		this.accountAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
	}

	public void Start()
	{
		this.listener.Start();
		Thread thread = new Thread(this.Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	private void Serve()
	{
		while (this.listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = this.listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			if (context.Request.Headers["Authorization"] == this.accountAuthorization)
			{
				context.Response.StatusCode = 200;
			}
			else
			{
				context.Response.StatusCode = 401;
				context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Exchange\"");
			}
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		this.listener.Close();
	}
}
