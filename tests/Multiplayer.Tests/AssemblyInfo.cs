using Xunit;

// The stand-in keeps one service state for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
