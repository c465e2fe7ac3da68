using System.Windows.Forms;
using Xunit;

public class ExchangeLoginFormTests
{
	[Fact]
	public void OpensNotBusy()
	{
		using (ExchangeLoginForm form = new ExchangeLoginForm())
		{
			form.Show();
			Assert.True(FormDriver.Control<Button>(form, "loginButton").Enabled);
			Assert.True(FormDriver.Control<TextBox>(form, "textBox3").Enabled);
		}
	}
}
