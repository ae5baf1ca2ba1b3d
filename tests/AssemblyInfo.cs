// The game's engine stand-in keeps one running scene per loaded copy; tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
