// Stand-in for Aspose.Email (a paid, licensed library that is not used here): only the types and
// members this code calls. GetEWSClient does the real work of signing in: an HTTP request with the
// user's credentials to the mailbox URL; a refusal or an unreachable server throws WebException.
using System.Net;

namespace Aspose.Email
{
	public class MailMessage
	{
	}
}

namespace Aspose.Email.Clients.Exchange
{
	public class ExchangeFolderInfo
	{
		public string DisplayName { get; set; }
	}
}

namespace Aspose.Email.Clients.Exchange.WebService
{
	public interface IEWSClient
	{
	}

	public static class EWSClient
	{
		public static IEWSClient GetEWSClient(string mailboxUri, string username, string password)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mailboxUri);
			request.Credentials = new NetworkCredential(username, password);
			using (request.GetResponse())
			{
			}
			return new SignedInClient();
		}

		private sealed class SignedInClient : IEWSClient
		{
		}
	}
}
