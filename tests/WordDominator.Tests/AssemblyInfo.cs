using Xunit;

// The engine and the app keep process-wide singletons (Dawg, Sock, MyData), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
