using Xunit;

// The device stand-in, the settings and the forms are one per process, as in the program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
