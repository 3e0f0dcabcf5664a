/*
 * Checks that each incProgress call moves the bar named oProgress by 20, so five calls fill it,
 * that a sixth holds it at 100, and that the title is Running after them.
 */
namespace VMEManagerx64.Tests
{
	using System.Windows.Forms;
	using Xunit;

	public class FrmProgressTests
	{
		[Fact]
		public void fiveStepsFillTheBar()
		{
			using(FrmProgress oForm = new FrmProgress())
			{
				oForm.Show();
				ProgressBar oBar = (ProgressBar) oForm.Controls["oProgress"];
				for(int i = 0; i < 4; i++)
				{
					oForm.incProgress();
				}//end for
				Assert.Equal(80, oBar.Value);
				oForm.incProgress();
				oForm.incProgress();
				Assert.Equal("Running", oForm.Text);
				Assert.Equal(100, oBar.Value);
			}//end using
		}
	}
}
