// Does the host's part: opens each dialog in turn and prints what it answered.
using System;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;

public static class Program
{
	/// <summary>
	/// Windows Forms needs a single-threaded apartment, and some of these forms hold folder browser
	/// dialogs that depend on it.
	/// </summary>
	[STAThread]
	public static void Main()
	{
		Show(new AboutForm());
		Show(new ActivationForm());
		Show(new ConfirmationForm());
		FolderNode root = new FolderNode(new ExchangeFolderInfo { DisplayName = "Mailbox" });
		root.Nodes.Add(new FolderNode(new ExchangeFolderInfo { DisplayName = "Inbox" }));
		root.Nodes.Add(new FolderNode(new ExchangeFolderInfo { DisplayName = "Sent Items" }));
		TreeView tree = new TreeView();
		tree.Nodes.Add(root);
		Show(new ExchangeExportForm(tree, ResourceStrings.GetString(-1839638467), true));
		Show(new ExchangeLoginForm());
		Show(new ExportForm());
	}

	/// <summary>
	/// ShowDialog blocks until the form closes, so the dialogs appear one after another. The using
	/// block disposes each form afterwards, because closing a modal form does not dispose it.
	/// </summary>
	private static void Show(Form form)
	{
		using (form)
		{
			Console.WriteLine(form.Name + ": " + form.ShowDialog());
		}
	}
}
