namespace DALNONO.Mobile.Core.Rest
{
    /// <summary>
    /// Operation group of DALNONOWeb that the app calls no operation of.
    /// </summary>
    public class News : INews
    {
        public News(DALNONOWeb client)
        {
            Client = client;
        }

        public DALNONOWeb Client { get; private set; }
    }
}
