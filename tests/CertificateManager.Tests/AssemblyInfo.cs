using Xunit;

// The tests share the process's working directory, the Configuration singleton and one UI.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
