// The test project reaches the program's internal classes (state machine, settings, INI data).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
