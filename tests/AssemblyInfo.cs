using Xunit;

// The engine stand-in is static: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
