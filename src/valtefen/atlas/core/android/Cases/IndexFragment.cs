/*
 * Browses a folder tree: the FolderId argument selects an index, whose subfolders come before its
 * cases in one row list. Tapping a folder pushes another IndexFragment for that folder, and
 * tapping a case pushes its CaseDetailFragment, so each level of the tree is a new page.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AtlasService;
using Augenatlas.lib.Model;
using valtefen.atlas.android15.phone;

namespace valtefen.atlas.core.android.Cases
{
  public class IndexFragment : VGCommonFragment
  {
    private ListView _list;
    private List<object> _rows;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.IndexFragment, container, false);
      _list = view.FindViewById<ListView>(Resource.Id.listViewIndex);
      _list.ItemClick += (s, e) =>
      {
        // The clicked id is used as an index into _rows, which relies on the adapter giving row
        // positions as ids.
        if (_rows[(int)e.Id] is AFolder folder) Push(new IndexFragment(), folder.Title, VGBundleIdentifierConstants.FolderId, folder.Id);
        else if (_rows[(int)e.Id] is ACase c) Push(new CaseDetailFragment(), c.Headline, VGBundleIdentifierConstants.CaseId, c.Id);
      };
      return view;
    }

    protected override void Load()
    {
      var index = Call(() => XAtlasModel.Instance.GetIndex(Argument(VGBundleIdentifierConstants.FolderId)));
      // No index gives no rows; e.g. 2 folders and 3 cases put the folders at rows 0 and 1 and the
      // cases at rows 2 to 4.
      _rows = index == null ? new List<object>() : index.Folders.Cast<object>().Concat(index.Cases).ToList();
      // The layout picked for a row must contain the id its binder looks up: folderCell_Text for
      // folders, caseCell_Text for cases.
      _list.Adapter = new RowAdapter<object>(Activity, _rows,
        row => row is AFolder ? Resource.Layout.FolderCellView : Resource.Layout.CaseCellView,
        (view, row) =>
        {
          if (row is AFolder folder) view.FindViewById<TextView>(Resource.Id.folderCell_Text).Text = folder.Title;
          else view.FindViewById<TextView>(Resource.Id.caseCell_Text).Text = ((ACase)row).Headline;
        });
    }
  }
}
