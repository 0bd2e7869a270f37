using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartsTheGameAndAnswersEveryCommand()
    {
        Driver.Reset();
        new GameObject("GameManager", typeof(GameManager));
        Driver.Frame();
        Assert.True(GameManager.isInstanceReady);
        Assert.Equal("waited 2 s", Program.Run("wait", "2"));
        Assert.Equal("unknown command: jump", Program.Run("jump", ""));
        Assert.Equal("no object at path: UIManager/nothing", Program.Run("click", "UIManager/nothing"));
        Driver.Quit();
        Assert.Empty(Driver.Exceptions);
    }
}
