// Stand-in for the InputSimulator package's WindowsInput.KeyboardSimulator (not served here): with no Windows
// keyboard to send input to, a key press reaches no window.
using WindowsInput.Native;

namespace WindowsInput
{
    public class KeyboardSimulator
    {
        public KeyboardSimulator KeyPress(VirtualKeyCode keyCode)
        {
            return this;
        }
    }
}
