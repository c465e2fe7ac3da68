using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;

/// <summary>
/// A tree node that carries its Exchange folder and shows the folder's display name.
/// </summary>
public class FolderNode : TreeNode
{
	public ExchangeFolderInfo Folder;

	public FolderNode(ExchangeFolderInfo folder)
		: base(folder.DisplayName)
	{
		this.Folder = folder;
	}
}
