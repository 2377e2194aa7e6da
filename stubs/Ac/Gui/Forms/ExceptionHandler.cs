// Stand-in for the maker's Ac.Gui.Forms.ExceptionHandler: the error report is printed as one dialog line and closes at once.
using System;

namespace Ac.Gui.Forms
{
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            Console.WriteLine("Dialog [Error] {0}: {1}", exception?.GetType().Name, exception?.Message);
        }
    }
}
