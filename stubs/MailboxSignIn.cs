// Stand-in for the mailbox sign-in service that MelveRix's server login uses (a sign-in service is
// not rebuilt here): no network; it signs a mailbox in on a server and refuses an empty mailbox.
using System.Threading.Tasks;

namespace SignInService
{
	public static class MailboxSignIn
	{
		public static Task<bool> SignInAsync(string server, string mailbox)
		{
			return Task.Run(() => !string.IsNullOrEmpty(server) && !string.IsNullOrWhiteSpace(mailbox));
		}
	}
}
