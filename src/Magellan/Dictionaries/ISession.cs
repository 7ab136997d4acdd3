namespace Magellan.MagellanSession
{
	public enum SubscriptionType { Both, 
		Dri, 
		Belrobex }

	public interface ISession
	{
		SubscriptionType SubscriptionType { get; }
	}
}
