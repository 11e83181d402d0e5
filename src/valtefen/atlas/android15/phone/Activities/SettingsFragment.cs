/*
 * Settings page with a language row that opens the language picker and a push switch that saves
 * immediately. Load reads the stored settings once and binds both rows from that one object. Each
 * toggle therefore writes back the whole row, including the language as it was read at load time.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using com.evrevio.augenatlas.logic.Model;

namespace valtefen.atlas.android15.phone.Activities
{
  public class SettingsFragment : VGCommonFragment
  {
    private static readonly Setting[] Settings = { new Setting { Type = SettingType.Language }, new Setting { Type = SettingType.Push } };
    private ListView _list;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.SettingsFragment, container, false);
      _list = view.FindViewById<ListView>(Resource.Id.listViewSettings);
      // Only the language row is enabled, so the push row never fires this click and never opens
      // the picker.
      _list.ItemClick += (s, e) => Push(new SettingsLanguageSelectFragment(), "Language");
      return view;
    }

    protected override void Load()
    {
      var settings = LocalAtlasModel.Instance.GetSettings();
      _list.Adapter = new RowAdapter<Setting>(Activity, Settings,
        s => s.Type == SettingType.Language ? Resource.Layout.SettingsCellView : Resource.Layout.SettingsToggleCellView,
        (view, s) =>
        {
          var title = view.FindViewById<TextView>(Resource.Id.settingsCell_Title);
          if (s.Type == SettingType.Language)
          {
            title.Text = "Language";
            view.FindViewById<TextView>(Resource.Id.settingsCell_Value).Text = settings.Language.ToString();
            return;
          }
          title.Text = "Push notifications";
          var toggle = view.FindViewById<Switch>(Resource.Id.settingsCell_PushSwitch);
          toggle.Checked = settings.PushNotifications;
          // A handler is attached each time the row is bound, and RowAdapter inflates a new view
          // per GetView, so each handler belongs to its own view.
          toggle.CheckedChange += (sender, e) =>
          {
            settings.PushNotifications = e.IsChecked;
            LocalAtlasModel.Instance.SaveSettings(settings);
          };
        })
      {
        Enabled = s => s.Type == SettingType.Language
      };
    }
  }
}
