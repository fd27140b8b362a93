using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void TapOnCharMakesMoney()
    {
        StartGame();
        Tap("Char");
        Assert.Equal(1, GlobalStat.inst.money);
    }
}
