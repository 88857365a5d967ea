// Stands in for Soomla's store billing (the platform market's purchase dialog): every market purchase comes back unpaid, cancelled by the user.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("tests")]

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		/// <summary>
		/// Only the tests set this, to see a paid purchase through.
		/// </summary>
		internal static bool Paid;

		/// <summary>
		/// True when the purchase was paid.
		/// </summary>
		public static bool BuyMarketItem(string productId)
		{
			return Paid;
		}
	}
}
