/*
 * Gives the shared LocalAtlasModel partial class an Android factory method that returns a new
 * ScalableImageView.
 */
using valtefen.atlas.android15.phone.Model;
using com.evrevio.augenatlas.logic.Model;

namespace com.evrevio.augenatlas.logic.Model
{
    public partial class LocalAtlasModel
    {
        public ScalableImageView CreateScalableImageView()
        {
            return new ScalableImageView();
        }
    }

}
