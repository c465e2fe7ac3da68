/*
 * Checks ExportForm's opening layout, and the output path and file type it keeps when OK or Cancel
 * is pressed.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class ExportFormTests
{
	[Fact]
	public void OpensWithExtraButtonHiddenAndThePathBoxWidened()
	{
		using (ExportForm form = new ExportForm())
		{
			form.Show();
			Assert.False(FormDriver.Control<Button>(form, "extraButton").Visible);
			Assert.True(FormDriver.Control<Button>(form, "browseButton").Visible);
			// The path box is widened to 450 and the browse button moved to (488, 21) while the
			// extra button stays hidden.
			Assert.Equal(450, FormDriver.Control<TextBox>(form, "pathTextBox").Width);
			Assert.Equal(new Point(488, 21), FormDriver.Control<Button>(form, "browseButton").Location);
		}
	}

	[Fact]
	public void OkHandsBackPathAndFileTypeAndCancelCancels()
	{
		using (ExportForm form = new ExportForm())
		{
			form.Show();
			// PST is the starting file type; choosing radioButton2 switches it to EML.
			Assert.Equal("PST", FormDriver.Field<string>(form, "fileType"));
			FormDriver.Control<RadioButton>(form, "radioButton2").PerformClick();
			FormDriver.Control<TextBox>(form, "pathTextBox").Text = "/tmp/export";
			FormDriver.Click(form, "button1");
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.Equal("/tmp/export", FormDriver.Field<string>(form, "outputPath"));
			Assert.Equal("EML", FormDriver.Field<string>(form, "fileType"));
		}
		using (ExportForm form = new ExportForm())
		{
			form.Show();
			FormDriver.Click(form, "button2");
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
			// Cancel leaves outputPath unset, so it stays null.
			Assert.Null(FormDriver.Field<string>(form, "outputPath"));
		}
	}
}
