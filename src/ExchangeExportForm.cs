/*
 * Collects export choices for a mailbox folder tree: which folder, an output directory and an
 * optional date range. The constructor copies the caller's tree into folderTree and reads two
 * feature flags from the licence. It copies the tree either by rebuilding FolderNode objects
 * through CloneFolderNode or with TreeNode.Clone, depending on exportType. Selecting a node
 * updates selectedFolder. button1 turns the selection, path and dates into an ExportSettings
 * before closing with OK, and button2 closes with Cancel.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using TreeksLicensingLibrary2.EasyIntegration;

public sealed partial class ExchangeExportForm : Form
{
	private ExportSettings exportSettings;

	private bool exportStarted;

	private bool fullFeatureAllowed;

	private bool extraFeatureAllowed;

	private Aspose.Email.Clients.Exchange.ExchangeFolderInfo selectedFolder;

	private IContainer components;

	private SplitContainer splitContainer;

	private TreeView folderTree;

	private Button button1;

	private Button button2;

	private GroupBox groupBox1;

	private FolderBrowserDialog folderBrowserDialog;

	private RadioButton radioButton1;

	private ImageList imageList;

	private GroupBox groupBox2;

	private Label label1;

	private Label label2;

	private DateTimePicker dateTimePicker1;

	private DateTimePicker dateTimePicker2;

	private CheckBox checkBox1;

	private RadioButton radioButton2;

	private GroupBox groupBox3;

	private Button button3;

	private TextBox textBox1;

	private Label label3;

	private CheckBox checkBox2;

	private GroupBox groupBox4;

	private CheckBox checkBox3;

	private TextBox textBox2;

	private CheckBox checkBox4;

	private RadioButton radioButton3;

	private RadioButton radioButton4;

	private TextBox textBox3;

	private CheckBox checkBox5;

	private TextBox textBox4;

	private RadioButton radioButton5;

	private TextBox textBox5;

	private Label label4;

	private TLLInterface license = new TLLInterface(ProductInfo.GetProductData(), "YOUR_LICENSE_KEY", false);

	private string exportType = string.Empty;

	private bool enableFilters = true;

	[DebuggerNonUserCode]
	public ExchangeExportForm(TreeView sourceTree, string exportType, bool enableFilters)
	{
		this.InitializeComponent();
		this.exportType = exportType;
		// Both flags are set only here, from the licence's feature list at construction.
		this.fullFeatureAllowed = this.license.MyLicense.AllowedFeatures.Contains(ResourceStrings.GetString(-1839640098));
		this.extraFeatureAllowed = this.license.MyLicense.AllowedFeatures.Contains(ResourceStrings.GetString(-1839640113));
		// Only the first root of sourceTree is copied, and sourceTree needs at least one root or
		// Nodes[0] throws. A node cannot belong to two TreeViews, so a copy is added instead of
		// the original.
		if (this.exportType == ResourceStrings.GetString(-1839638467))
		{
			// In this mode the root must be a FolderNode; any other node type makes the cast throw
			// InvalidCastException.
			this.folderTree.Nodes.Add(this.CloneFolderNode((FolderNode)sourceTree.Nodes[0]));
		}
		else
		{
			this.folderTree.Nodes.Add((TreeNode)sourceTree.Nodes[0].Clone());
		}
		this.folderTree.ExpandAll();
		this.folderTree.Nodes[0].EnsureVisible();
		this.enableFilters = enableFilters;
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Copies a folder node with all its FolderNode children, so the copy can sit in another
	/// TreeView.
	/// </summary>
	private FolderNode CloneFolderNode(FolderNode node)
	{
		// Children that are not FolderNode are dropped together with their whole subtrees.
		FolderNode copy = new FolderNode(node.Folder);
		foreach (TreeNode child in node.Nodes)
		{
			FolderNode childFolder = child as FolderNode;
			if (childFolder != null)
			{
				copy.Nodes.Add(this.CloneFolderNode(childFolder));
			}
		}
		return copy;
	}

	private void ExchangeExportForm_Load(object sender, EventArgs e)
	{
		// enableFilters is assigned at the end of the constructor, and Load runs after that, so
		// the stored value is the one applied here.
		this.groupBox2.Enabled = this.enableFilters;
	}

	private void folderTree_AfterSelect(object sender, TreeViewEventArgs e)
	{
		FolderNode folderNode = e.Node as FolderNode;
		// Selecting a non-folder node clears selectedFolder, so button1 would then build settings
		// with a null Folder.
		this.selectedFolder = folderNode != null ? folderNode.Folder : null;
	}

	private void button3_Click(object sender, EventArgs e)
	{
		if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
		{
			this.textBox1.Text = this.folderBrowserDialog.SelectedPath;
		}
	}

	private void button1_Click(object sender, EventArgs e)
	{
		this.exportSettings = new ExportSettings();
		this.exportSettings.Folder = this.selectedFolder;
		this.exportSettings.OutputPath = this.textBox1.Text;
		// When checkBox1 is unchecked, StartDate and EndDate are left unassigned.
		if (this.checkBox1.Checked)
		{
			this.exportSettings.StartDate = this.dateTimePicker1.Value;
			this.exportSettings.EndDate = this.dateTimePicker2.Value;
		}
		this.exportStarted = true;
		this.DialogResult = DialogResult.OK;
	}

	private void button2_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}
}
