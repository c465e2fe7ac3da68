/*
 * Checks that a licence key the server refuses is reported in a message box while the activation
 * form stays open.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ActivationFormTests
{
	[Fact]
	public void ActivateShowsTheRefusalAndStaysOpen()
	{
		using (ActivationForm form = new ActivationForm())
		{
			form.Show();
			FormDriver.Control<TextBox>(form, "keyBox").Text = "ABCD-1234";
			FormDriver.Click(form, "activateButton");
			string shown = null;
			// Waits for the first message box; PumpUntil closes it and records its text.
			FormDriver.PumpUntil(() => (shown = FormDriver.ShownMessages.FirstOrDefault()) != null);
			Assert.Contains("refused", shown);
			Assert.Equal(DialogResult.None, form.DialogResult);
			Assert.True(form.Visible);
		}
	}
}
