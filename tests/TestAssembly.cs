using Xunit;

// The client runs on one engine: its objects, frames and the Game singleton are shared, so the
// test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
