using Xunit;

// Programs' Main methods share Environment.ExitCode and the console, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
