/*
 * Shows one item in full, selected by the ItemId argument: text fields are filled from it and its
 * image bytes are decoded into a scalable image view inside a frame. The menu's favourite toggles
 * and share entry all read _item, so until an item loads every entry is hidden.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AtlasService;
using Augenatlas.lib.Model;
using com.evrevio.augenatlas.logic.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class ItemDetailFragment : VGCommonFragment
  {
    private View _view;
    private AItem _item;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      // Without this, Android never calls this fragment's OnCreateOptionsMenu or the other menu
      // callbacks below.
      SetHasOptionsMenu(true);
      return _view = inflater.Inflate(Resource.Layout.ItemDetailFragment, container, false);
    }

    protected override void Load()
    {
      _item = Call(() => XAtlasModel.Instance.GetItem(Argument(VGBundleIdentifierConstants.ItemId)));
      // When Call gives null, the texts and frame stay as they were and _item is null.
      if (_item == null) return;
      _view.FindViewById<TextView>(Resource.Id.itemDet_icd10).Text = _item.Icd10 + " | " + _item.Date.ToString("yyyy-MM-dd");
      _view.FindViewById<TextView>(Resource.Id.itemDet_headline).Text = _item.Headline;
      _view.FindViewById<TextView>(Resource.Id.itemDet_description).Text = _item.Description;
      _view.FindViewById<TextView>(Resource.Id.itemDet_copyright).Text = _item.Copyright;
      var frame = _view.FindViewById<FrameLayout>(Resource.Id.itemDet_image);
      var image = LocalAtlasModel.Instance.CreateScalableImageView();
      image.Id = Resource.Id.zoomableImageView_Image;
      // _item.Image must not be null; bytes that fail to decode give a null bitmap and an empty
      // image.
      image.SetImageBitmap(BitmapFactory.DecodeByteArray(_item.Image, 0, _item.Image.Length));
      // Clearing the frame first keeps a reload from adding a second image view.
      frame.RemoveAllViews();
      frame.AddView(image);
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
      inflater.Inflate(Resource.Menu.RightNavbar, menu);
    }

    public override void OnPrepareOptionsMenu(IMenu menu)
    {
      var favourite = _item != null && LocalAtlasModel.Instance.IsFavourite(_item.Id);
      // With an item loaded, exactly one favourite toggle shows, picked by IsFavourite.
      menu.FindItem(Resource.Id.actionbar_OnFavorite).SetVisible(_item != null && !favourite);
      menu.FindItem(Resource.Id.actionbar_OffFavorite).SetVisible(favourite);
      menu.FindItem(Resource.Id.actionbar_Share).SetVisible(_item != null);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        case Resource.Id.actionbar_OnFavorite:
        case Resource.Id.actionbar_OffFavorite:
          // Passes true for OnFavorite and false for OffFavorite, then invalidates the menu so the
          // toggles are prepared again.
          LocalAtlasModel.Instance.SetFavourite(_item, item.ItemId == Resource.Id.actionbar_OnFavorite);
          Activity.InvalidateOptionsMenu();
          return true;
        case Resource.Id.actionbar_Share:
          // E.g. headline "A" with Icd10 "B" gives "A (B)" as the first argument.
          Share(_item.Headline + " (" + _item.Icd10 + ")", _item.Headline);
          return true;
      }
      return false;
    }
  }
}
