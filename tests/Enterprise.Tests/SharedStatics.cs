namespace Enterprise.Tests;

/// <summary>Tests that set the program's static state (Globals, Startup, Localization) run one at a time.</summary>
[CollectionDefinition("Shared statics", DisableParallelization = true)]
public class SharedStatics { }
