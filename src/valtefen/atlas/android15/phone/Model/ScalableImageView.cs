/*
 * Image view that switches between normal and double scale each time a touch ends, then raises
 * Touched.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;

namespace valtefen.atlas.android15.phone.Model
{
  public class ScalableImageView : ImageView
  {
    public event ScalableImageViewTouchedEventHandler Touched;

    public ScalableImageView() : base(Application.Context)
    {
      Touch += (sender, e) =>
      {
        if (e.Event.Action != MotionEventActions.Up) return;
        // Any scale other than 1 goes back to 1, so repeated taps alternate 1, 2, 1.
        ScaleX = ScaleY = ScaleX == 1 ? 2 : 1;
        Touched?.Invoke(this, EventArgs.Empty);
      };
    }
  }
}
