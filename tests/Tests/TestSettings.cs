// The tests share process-wide state of the code under test (singletons such as InformationSource and
// ModelMain, the web proxy, the registry, the data folder) and timers; they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
