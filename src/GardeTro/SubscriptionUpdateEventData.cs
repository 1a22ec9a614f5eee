/*
 * Immutable event payload that pairs a subscription's current status and product ID with the
 * previous ones, so a handler can compare before and after. Values are set once in the constructor
 * and then only read through get-only properties.
 */
namespace GardeTro
{
	public class SubscriptionUpdateEventData
	{
		private readonly eSubscriptionStatus m_CurrentStatus;

		private readonly eSubscriptionStatus m_PreviousStatus;

		private readonly string m_CurrentProductID;

		private readonly string m_PreviousProductID;

		public eSubscriptionStatus CurrentStatus => m_CurrentStatus;

		public eSubscriptionStatus PreviousStatus => m_PreviousStatus;

		public string CurrentProductID => m_CurrentProductID;

		public string PreviousProductID => m_PreviousProductID;

		/// <summary>
		/// Stores the arguments exactly as given, with no null or equality checks.
		/// </summary>
		public SubscriptionUpdateEventData(eSubscriptionStatus currentStatus, eSubscriptionStatus previousStatus, string currentProductID, string previousProductID)
		{
			m_CurrentStatus = currentStatus;
			m_PreviousStatus = previousStatus;
			m_CurrentProductID = currentProductID;
			m_PreviousProductID = previousProductID;
		}
	}
}
