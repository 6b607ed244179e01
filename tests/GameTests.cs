// The game's tests, in one class: the engine's state is static, so xunit runs them one after another.
using Xunit;

public class GameTests
{
    [Fact]
    public void LoadingSampleSceneShowsTheStartingHud()
    {
        Game.Load();
        string status = Game.Apply("wait 1");
        Assert.StartsWith("01:59 | 0   Points | Peek Count = 3 | detect 1.00 | peek image hidden | answer sheet hidden", status);
        Assert.Contains("game over hidden", status);
    }
}
