// Stand-in for the Windows console-input helper (Windows.ConsoleInput) that reads typed lines in a
// server build's console window. Here the console is System.Console; the input side needs nothing
// set up, since the project creates it and reads nothing from it.
namespace Windows
{
    public class ConsoleInput
    {
    }
}
