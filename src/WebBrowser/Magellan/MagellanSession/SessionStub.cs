namespace Magellan.MagellanSession
{
    /// <summary>
    ///   Session without a known subscription: the user's mnemonic preference decides
    /// </summary>
    public class SessionStub : ISession
    {
        public SubscriptionType SubscriptionType
        {
            get
            {
                return SubscriptionType.Unknown;
            }
        }
    }
}
