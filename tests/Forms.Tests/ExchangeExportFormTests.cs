/*
 * Drives ExchangeExportForm by control name to check how it shows the folder tree it is given and
 * what it hands back. For the export type read from ResourceStrings, the form shows new FolderNode
 * copies that share each ExchangeFolderInfo with the source. For any other type, it shows a clone
 * of the plain tree. Export fills the exportSettings field and sets exportStarted; Cancel does
 * neither.
 */
using System;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Xunit;

public class ExchangeExportFormTests
{
	/// <summary>
	/// Builds Mailbox with Inbox and Sent Items beneath it inside a TreeView, so the source nodes
	/// have an owning tree that the asserts can check.
	/// </summary>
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
			// A TreeNode can sit in only one TreeView, so the form must show copies; the shown
			// root is a different node that points at the same folder object.
			Assert.NotSame(source, shown);
			Assert.Same(source.Folder, shown.Folder);
			Assert.Equal("Mailbox", shown.Text);
			Assert.Equal(2, shown.Nodes.Count);
			Assert.Same(((FolderNode)source.Nodes[1]).Folder, ((FolderNode)shown.Nodes[1]).Folder);
			// The source root still belongs to the caller's tree and keeps both children, so
			// nothing was moved out of it.
			Assert.Same(tree, source.TreeView);
			Assert.Equal(2, source.Nodes.Count);
		}
	}

	[Fact]
	public void OtherExportTypeShowsACloneOfAPlainTree()
	{
		TreeView tree = new TreeView();
		// Plain TreeNodes, not FolderNodes, take the non-folder path.
		tree.Nodes.Add("Root").Nodes.Add("Child");
		using (ExchangeExportForm form = new ExchangeExportForm(tree, "other", true))
		{
			TreeNode shown = FormDriver.Control<TreeView>(form, "folderTree").Nodes[0];
			Assert.NotSame(tree.Nodes[0], shown);
			Assert.Equal("Root", shown.Text);
			Assert.Equal("Child", shown.Nodes[0].Text);
			// The source root still has its one child, so the shown tree is a copy rather than the
			// moved original.
			Assert.Single(tree.Nodes[0].Nodes);
		}
	}


	[Fact]
	public void ExportHandsBackFolderPathAndDatesOnlyWhenTheDateFilterIsTicked()
	{
		FolderNode source;
		using (ExchangeExportForm form = new ExchangeExportForm(FolderTree(out source), ResourceStrings.GetString(-1839638467), true))
		{
			form.Show();
			// groupBox2 is enabled here because the third constructor argument is true; the second
			// form below passes false and expects it disabled.
			Assert.True(FormDriver.Control<GroupBox>(form, "groupBox2").Enabled);
			TreeView folderTree = FormDriver.Control<TreeView>(form, "folderTree");
			// Selects Sent Items, the second child, whose folder must come back in the settings.
			folderTree.SelectedNode = folderTree.Nodes[0].Nodes[1];
			FormDriver.Control<TextBox>(form, "textBox1").Text = "/tmp/out";
			FormDriver.Control<CheckBox>(form, "checkBox1").Checked = true;
			FormDriver.Control<DateTimePicker>(form, "dateTimePicker1").Value = new DateTime(2024, 1, 2);
			FormDriver.Control<DateTimePicker>(form, "dateTimePicker2").Value = new DateTime(2024, 3, 4);
			FormDriver.Click(form, "button1");
			ExportSettings settings = FormDriver.Field<ExportSettings>(form, "exportSettings");
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.True(FormDriver.Field<bool>(form, "exportStarted"));
			Assert.Same(((FolderNode)source.Nodes[1]).Folder, settings.Folder);
			Assert.Equal("/tmp/out", settings.OutputPath);
			// Compared by date only, so any time of day attached to the settings does not fail the
			// check.
			Assert.Equal(new DateTime(2024, 1, 2), settings.StartDate.Value.Date);
			Assert.Equal(new DateTime(2024, 3, 4), settings.EndDate.Value.Date);
		}
		using (ExchangeExportForm form = new ExchangeExportForm(FolderTree(out source), ResourceStrings.GetString(-1839638467), false))
		{
			form.Show();
			Assert.False(FormDriver.Control<GroupBox>(form, "groupBox2").Enabled);
			// Nothing is selected and the date filter is not ticked, so the folder and both dates
			// must come back null.
			FormDriver.Click(form, "button1");
			ExportSettings settings = FormDriver.Field<ExportSettings>(form, "exportSettings");
			Assert.Null(settings.Folder);
			Assert.Null(settings.StartDate);
			Assert.Null(settings.EndDate);
		}
	}

	[Fact]
	public void CancelAnswersCancelWithoutStartingTheExport()
	{
		TreeView tree = new TreeView();
		tree.Nodes.Add("Root");
		using (ExchangeExportForm form = new ExchangeExportForm(tree, "other", true))
		{
			form.Show();
			FormDriver.Click(form, "button2");
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
			Assert.False(FormDriver.Field<bool>(form, "exportStarted"));
		}
	}
}
