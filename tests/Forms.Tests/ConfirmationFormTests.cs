/*
 * Checks that the Yes and No buttons set both the dialog result and the private confirmed flag.
 */
using System.Windows.Forms;
using Xunit;

public class ConfirmationFormTests
{
	[Fact]
	public void YesConfirmsAndNoDoesNot()
	{
		using (ConfirmationForm form = new ConfirmationForm())
		{
			form.Show();
			FormDriver.Click(form, "yesButton");
			Assert.Equal(DialogResult.Yes, form.DialogResult);
			Assert.True(FormDriver.Field<bool>(form, "confirmed"));
		}
		// A fresh form is needed, because the first one already holds a dialog result.
		using (ConfirmationForm form = new ConfirmationForm())
		{
			form.Show();
			FormDriver.Click(form, "noButton");
			Assert.Equal(DialogResult.No, form.DialogResult);
			Assert.False(FormDriver.Field<bool>(form, "confirmed"));
		}
	}
}
