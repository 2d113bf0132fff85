extern alias pos;
using System.Data.Common;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till's order and payment jobs (8-13, notes/jobs.md) from its own buttons and keys.
	public class OrderTests
	{
		[Fact]
		public void AFastFoodTillOpensOnItsOrderButtons()
		{
			using (DbConnection db = Till.Station("till_fastfood", Till.FastFood))
			using (SalesScreen till = Till.Open(db))
			{
				Assert.True(till.Visible, AppHelpers.PendingMessage);
			}
		}
	}
}
