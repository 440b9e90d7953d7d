/*
 * An immutable pair that carries the take-away session and whether the navigation started from the
 * catalog.
 */
namespace JalsaLio.Mvvm.TakeAway.Entities
{
    public class TakeAwayArticleArgs
    {
        public TakeAwayArticleArgs(TakeAwaySession takeAwaySession, bool fromCatalog)
        {
            this.TakeAwaySession = takeAwaySession;
            this.FromCatalog = fromCatalog;
        }
        public TakeAwaySession TakeAwaySession { get; }

        public bool FromCatalog { get; }
    }
}
