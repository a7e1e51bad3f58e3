namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Operation group of DALNONOWeb that the app calls no operation of.
    /// </summary>
    public class Push : IPush
    {
        public Push(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }
    }
}
