/*
 * Lists the subscription kinds and a session contract that reports which kind applies.
 */
namespace Magellan.MagellanSession
{
	public enum SubscriptionType { Both, 
		Dri, 
		Wefa,
		Unknown }

	public interface ISession
	{
		SubscriptionType SubscriptionType { get; }
	}
}
