/*
 * Generic list adapter that inflates a layout chosen for each row and lets a bind action fill it.
 * When RowView is set, it builds every row instead. Row ids are positions, and rows are enabled
 * unless Enabled returns false.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace valtefen.atlas.android15.phone
{
  public class RowAdapter<T> : BaseAdapter<T>
  {
    private readonly Activity _context;
    private readonly IList<T> _rows;
    private readonly Func<T, int> _layout;
    private readonly Action<View, T> _bind;

    public RowAdapter(Activity context, IList<T> rows, Func<T, int> layout, Action<View, T> bind)
    {
      _context = context;
      _rows = rows;
      _layout = layout;
      _bind = bind;
    }

    public Func<T, bool> Enabled { get; set; }
    public Func<int, View, ViewGroup, View> RowView { get; set; }
    public override T this[int position] => _rows[position];
    public override int Count => _rows.Count;
    public override long GetItemId(int position) => position;
    public override bool IsEnabled(int position) => Enabled?.Invoke(_rows[position]) ?? true;

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      if (RowView != null) return RowView(position, convertView, parent);
      // convertView is never reused: each call inflates a new view, so bind handlers are attached
      // to fresh views.
      var view = _context.LayoutInflater.Inflate(_layout(_rows[position]), null, false);
      _bind(view, _rows[position]);
      return view;
    }
  }
}
