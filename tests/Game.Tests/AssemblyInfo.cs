using Xunit;

// Much of the game's code is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
