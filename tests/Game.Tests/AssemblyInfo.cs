using Xunit;

// the engine stand-in is one static world: tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]
