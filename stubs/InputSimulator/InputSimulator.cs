// Stand-in for the InputSimulator package's WindowsInput.InputSimulator (not served here): the keyboard of the machine.
namespace WindowsInput
{
    public class InputSimulator
    {
        public KeyboardSimulator Keyboard { get; } = new KeyboardSimulator();
    }
}
