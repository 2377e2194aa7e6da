// Stand-in assembly attributes: lets the host program and the tests drive the UI stand-in (picks, open views) through internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("BrinoNo.Tests")]
