// The test project reaches the service's internal classes (the agents' workers and scanners).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
