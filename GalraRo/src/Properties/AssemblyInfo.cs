using System.Runtime.CompilerServices;

// The suite's tests call the configurator's classes behind its licence check.
[assembly: InternalsVisibleTo("Tests")]
