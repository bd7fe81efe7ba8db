// The test project reaches the library's internal members (e.g. the subnet maths of HelperIPSubnet).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
