using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Xunit;

public class ExchangeExportFormTests
{
	private static TreeView FolderTree(out FolderNode root)
	{
		root = new FolderNode(new ExchangeFolderInfo { DisplayName = "Mailbox" });
		root.Nodes.Add(new FolderNode(new ExchangeFolderInfo { DisplayName = "Inbox" }));
		root.Nodes.Add(new FolderNode(new ExchangeFolderInfo { DisplayName = "Sent Items" }));
		TreeView tree = new TreeView();
		tree.Nodes.Add(root);
		return tree;
	}

	[Fact]
	public void ExchangeExportTypeShowsCopiesOfTheFoldersAndLeavesTheSourceTree()
	{
		FolderNode source;
		TreeView tree = FolderTree(out source);
		using (ExchangeExportForm form = new ExchangeExportForm(tree, ResourceStrings.GetString(-1839638467), true))
		{
			FolderNode shown = (FolderNode)FormDriver.Control<TreeView>(form, "folderTree").Nodes[0];
			Assert.NotSame(source, shown);
			Assert.Same(source.Folder, shown.Folder);
			Assert.Equal("Mailbox", shown.Text);
			Assert.Equal(2, shown.Nodes.Count);
			Assert.Same(((FolderNode)source.Nodes[1]).Folder, ((FolderNode)shown.Nodes[1]).Folder);
			Assert.Same(tree, source.TreeView);
			Assert.Equal(2, source.Nodes.Count);
		}
	}

	[Fact]
	public void OtherExportTypeShowsACloneOfAPlainTree()
	{
		TreeView tree = new TreeView();
		tree.Nodes.Add("Root").Nodes.Add("Child");
		using (ExchangeExportForm form = new ExchangeExportForm(tree, "other", true))
		{
			TreeNode shown = FormDriver.Control<TreeView>(form, "folderTree").Nodes[0];
			Assert.NotSame(tree.Nodes[0], shown);
			Assert.Equal("Root", shown.Text);
			Assert.Equal("Child", shown.Nodes[0].Text);
			Assert.Single(tree.Nodes[0].Nodes);
		}
	}
}
