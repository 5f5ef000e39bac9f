// A plain stand-in of the phone's app store: it answers unpaid unless a test's own call marked the product; nothing in the game or the start marks it.
using System.Collections.Generic;

public static class PhoneStore
{
	static readonly HashSet<int> paid = new HashSet<int> ();
	static readonly HashSet<int> owned = new HashSet<int> ();

	/// <summary>Asked to buy a product: the product number when marked paid, else -1 (unpaid).</summary>
	public static int Purchase (int product) { return paid.Contains (product) ? product : -1; }

	/// <summary>Asked to restore a product: the product number when marked owned, else -1.</summary>
	public static int Restore (int product) { return owned.Contains (product) ? product : -1; }

	public static void MarkPaid (int product) { paid.Add (product); }
	public static void MarkOwned (int product) { owned.Add (product); }

	public static void Reset ()
	{
		paid.Clear ();
		owned.Clear ();
	}
}
