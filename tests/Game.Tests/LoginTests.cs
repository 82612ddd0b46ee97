using Xunit;

[Collection("Engine")]
public class LoginTests {
    [Fact]
    public void J04_LogInWithAnAccountReachesHomeWithTheRoleFromTheServer() {
        using (var session = GameSession.AtHome()) {
            string screen = session.Run("screen");
            Assert.Contains("DemoLord", screen);
        }
    }
}
