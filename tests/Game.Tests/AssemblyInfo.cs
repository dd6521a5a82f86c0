using Xunit;

// The engine stand-in keeps one scene for the whole process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
