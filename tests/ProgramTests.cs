using Xunit;

public class ProgramTests
{
    [Fact]
    public void MainFormOpensWithTheMainPanel()
    {
        using (MainForm form = new MainForm())
        {
            Assert.True(form.pnlMain.Visible);
            Assert.False(form.pnlTools.Visible);
        }
    }
}
