using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BrinoNo.Tests")]
