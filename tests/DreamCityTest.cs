using Xunit;

namespace Tests
{
    // DreamCity: its field server (DreamCityServer, DcfsServerRoot) and its client (DreamCity, DcRoot), each in its own
    // process, the client reaching the server over TCP on 127.0.0.1.
    public class DreamCityTest
    {
        // The title's press-to-start, the ID and password through DcVirtualContentServer, then C2FS_LoginField answered
        // "ok": the character pick is shown.
        [Fact]
        public void LoginReachesTheFieldServerAndShowsTheCharacterPick()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var client = new StartProcess("DreamCity", "--server-port", port.ToString(), "--login", "mayor1,pw");
            client.WaitFor("[DreamCity] title: press to start True, login page False", 60);
            client.WaitFor("[DreamCity] login page True, server 127.0.0.1");
            client.WaitFor("[DreamCity] logged in as mayor1: character pick shown", 30);
            server.WaitFor("C2FS_LoginField:");
        }

        // With no field server to reach, the login is refused and its message shown (the pick page stays hidden).
        [Fact]
        public void LoginWithoutAFieldServerShowsItsMessage()
        {
            int port = StartProcess.FreePort();
            using var client = new StartProcess("DreamCity", "--server-port", port.ToString(), "--login", "mayor1,pw");
            client.WaitFor("[DreamCity] login refused: [ERROR]FieldServerLoginFailed", 60);
        }
    }
}
