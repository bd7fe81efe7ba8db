// The test project reaches the library's internal classes (e.g. the hotspot login parsers of 026).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
