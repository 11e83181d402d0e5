/*
 * Declares an event handler delegate that takes a sender and plain EventArgs.
 */
using System;

namespace valtefen.atlas.android15.phone
{
    public delegate void ScalableImageViewTouchedEventHandler(object sender, EventArgs e);
}
