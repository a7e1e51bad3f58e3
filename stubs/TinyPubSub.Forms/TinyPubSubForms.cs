// Stands in for TinyPubSub.Forms' TinyPubSubForms: subscriptions owned by a page or its binding
// context end when the page leaves the app (popped, or modal popped, with the pages inside it).
using System.Linq;
using Xamarin.Forms;

namespace TinyPubSubLib
{
    /// <summary>
    /// Ties subscription lifetimes to the pages of a Forms application.
    /// </summary>
    public static class TinyPubSubForms
    {
        public static void Init(Application app)
        {
            app.DescendantRemoved += (s, e) => Forget(e.Element as Page);
            app.ModalPopped += (s, e) => Forget(e.Modal);
        }

        private static void Forget(Page page)
        {
            if (page != null)
            {
                TinyPubSub.Unsubscribe(page);
                TinyPubSub.Unsubscribe(page.BindingContext);
                foreach (var child in page.LogicalChildren.OfType<Page>())
                {
                    Forget(child);
                }
            }
        }
    }
}
