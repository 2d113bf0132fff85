using System;

namespace Tests
{
	// Where the tests find the SQL Server stand-in (README): 127.0.0.1, port 1433, unless TEST_SQL_SERVER says otherwise.
	internal static class TestDatabase
	{
		internal static readonly string Server = Environment.GetEnvironmentVariable("TEST_SQL_SERVER") ?? "127.0.0.1";
		internal const string Name = "pos";
		internal const string User = "sa";
		internal const string Password = "secret";
	}
}
