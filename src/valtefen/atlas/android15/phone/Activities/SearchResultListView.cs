/*
 * Generic result list that builds a new RowAdapter on each Show and writes each row's text, taken
 * from the supplied selector, into one TextView.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace valtefen.atlas.android15.phone.Activities
{
  // A list of the drawer search's results, hidden until a search shows it.
  public class SearchResultListView<T> : ListView
  {
    private readonly Activity _owner;
    private readonly int _layout;
    private readonly int _textId;
    private readonly Func<T, string> _text;

    protected SearchResultListView(Activity owner, int layout, int textId, Func<T, string> text) : base(owner)
    {
      _owner = owner;
      _layout = layout;
      _textId = textId;
      _text = text;
      Visibility = ViewStates.Gone;
    }

    public void Show(IList<T> rows)
    {
      Adapter = new RowAdapter<T>(_owner, rows, r => _layout, (view, r) => view.FindViewById<TextView>(_textId).Text = _text(r));
      Visibility = ViewStates.Visible;
    }

    public void CloseSearch()
    {
      // Swaps in an empty row set before hiding, so the old results are dropped together with
      // their adapter.
      Show(new T[0]);
      Visibility = ViewStates.Gone;
    }
  }
}
