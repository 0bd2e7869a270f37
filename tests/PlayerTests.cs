/*
 * Starts the game and checks Program.Execute's replies: the wait answer, an unknown command and a
 * click on a path with no object.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartsTheGameAndAnswersEveryCommand()
    {
        GameDriver.Start();
        Assert.True(GameManager.isInstanceReady);
        Assert.Equal("waited 2 s", Program.Execute("wait 2"));
        Assert.Equal("unknown command: jump", Program.Execute("jump"));
        Assert.Equal("no object at path: UIManager/nothing", Program.Execute("click UIManager/nothing"));
        Driver.Quit();
        Assert.Empty(Driver.Exceptions);
    }
}
