/*
 * Subscription screen: AtlasActivity with an AbonementFragment as its page.
 */
using Android.App;

namespace valtefen.atlas.android15.phone.Activities
{
  [Activity(Label = "Onjoph")]
  public class E1AbonementActivity : AtlasActivity
  {
    protected override Fragment Page => new AbonementFragment();
  }
}
