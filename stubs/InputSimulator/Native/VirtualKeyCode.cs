// Stand-in for the InputSimulator package's WindowsInput.Native.VirtualKeyCode (not served here): Windows' virtual key codes.
namespace WindowsInput.Native
{
    public enum VirtualKeyCode
    {
        ESCAPE = 0x1B
    }
}
