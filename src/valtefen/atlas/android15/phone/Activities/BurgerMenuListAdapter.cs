/*
 * Adapter for drawer entries that inflates either a separator layout or an icon-and-text row for
 * each item, and disables separator rows so they cannot be clicked.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace valtefen.atlas.android15.phone.Activities
{
    public class BurgerMenuListAdapter : RowAdapter<BurgerMenuItem>
    {
        public BurgerMenuListAdapter(Activity context, List<BurgerMenuItem> items)
            : base(context, items,
                item => item.Type == BurgerMenuItemType.Separator ? Resource.Layout.ListSeparator : Resource.Layout.BurgerListItem,
                (view, item) =>
                {
                    if (item.Type == BurgerMenuItemType.Separator) return;
                    view.FindViewById<ImageView>(Resource.Id.menuIcon).SetImageResource(item.Icon);
                    view.FindViewById<TextView>(Resource.Id.menuText).Text = item.Text;
                })
        {
            Enabled = item => item.Type != BurgerMenuItemType.Separator;
        }

        /// <summary>
        /// The row id is the destination's numeric enum value, not its position, replacing the
        /// position id of the base adapter.
        /// </summary>
        public override long GetItemId(int position) => (long)this[position].NavigationDestination;
    }
}
