// Stand-in for the Windows console-window helper (Windows.ConsoleWindow) that a server build uses to
// open a console next to the game window. Here the process already runs in a console, so the window
// is System.Console itself: creating one only makes sure output reaches it as UTF-8.
using System;
using System.Text;

namespace Windows
{
    public class ConsoleWindow
    {
        public ConsoleWindow()
        {
            Console.OutputEncoding = Encoding.UTF8;
        }
    }
}
