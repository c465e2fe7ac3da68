/*
 * Plain settings data: the last opened account and file, plus recent accounts, each holding
 * credentials, host and port.
 */
using System.Collections.Generic;

namespace MelveRix.Services
{
    public class AppSettings
    {
        public Account? LastOpenedAccount { get; set; }
        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        public List<Account> RecentAccounts { get; set; } = new();

        public string LastOpenedFile { get; set; }
    }

    public class Account
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }
    }
}
