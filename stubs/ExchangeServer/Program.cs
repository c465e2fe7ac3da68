// Console entry of the Exchange server replacement: ExchangeServer PREFIX USER PASSWORD,
// for example http://127.0.0.1:8080/ews/ alice secret. It serves until stopped.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		using (ExchangeServerReplacement server = new ExchangeServerReplacement(args[0], args[1], args[2]))
		{
			server.Start();
			Console.WriteLine("Serving " + args[0] + " for " + args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
