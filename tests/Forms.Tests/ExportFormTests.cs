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
			Assert.Equal(450, FormDriver.Control<TextBox>(form, "pathTextBox").Width);
			Assert.Equal(new Point(488, 21), FormDriver.Control<Button>(form, "browseButton").Location);
		}
	}
}
