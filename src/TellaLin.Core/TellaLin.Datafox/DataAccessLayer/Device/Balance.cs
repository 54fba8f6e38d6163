/*
 * Read-only pair of a transponder id and a balance text, both set once by the constructor and
 * never changed afterwards.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
	using TellaLin.Datafox.DataAccessLayer.Database;
	using TellaLin.Datafox.DataAccessLayer.Datafox;

	public class Balance
	{
		public string TransponderId { get; }
		public string BalanceText { get; }

		public Balance(string transponderId, string balanceText)
		{
			this.TransponderId = transponderId;
			this.BalanceText = balanceText;
		}
	}
}
