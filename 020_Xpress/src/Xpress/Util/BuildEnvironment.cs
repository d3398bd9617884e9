/*
 * Compile-time build settings, where DisplayStagingFlag is true for every environment except
 * Production.
 */
namespace Xpress.Util;

public static class BuildEnvironment
{
	public const Env Current = Env.Production;

	public const string UpdateUrl = "https://updates.example/deployment"; 
	public static bool DisplayStagingFlag =>// ReSharper disable once UnreachableCode
		Current switch
		{
			Env.Development => true,
			Env.Staging => true,
			Env.Demo => true,
			Env.Production => false,
			_ => false
		};
}
