// Stand-in assembly attributes: lets the host program and the tests build models through internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RevitAPIUI")]
[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("BrinoNo.Tests")]
