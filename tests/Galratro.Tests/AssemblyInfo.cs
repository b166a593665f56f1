using Xunit;

// The core's base addresses are static settings; one test at a time keeps them pointed where that test expects.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
