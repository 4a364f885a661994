using System.Runtime.CompilerServices;

// The tests drive the add-on's internal commands the way Form1 does.
[assembly: InternalsVisibleTo("Tests")]
