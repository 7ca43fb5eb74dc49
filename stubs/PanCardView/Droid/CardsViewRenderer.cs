// Stand-in for PanCardView.Droid's CardsViewRenderer: only the start-up call the Android activity
// makes.
namespace PanCardView.Droid
{
    public static class CardsViewRenderer
    {
        public static void Preserve()
        {
        }
    }
}
