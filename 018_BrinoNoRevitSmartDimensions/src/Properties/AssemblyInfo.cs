// Lets the tests start the jobs where the licence check would.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BrinoNo.Tests")]
