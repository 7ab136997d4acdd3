namespace Magellan.MagellanSession
{
	public enum SubscriptionType { Both, 
		Dri, 
		Unknown,
		Belrobex }

	public interface ISession
	{
		SubscriptionType SubscriptionType { get; }
	}
}
