/*
 * Language picker. It lists the two languages and marks the stored one as checked on load. On a
 * tap it saves the choice, rebuilds XAtlasModel so later service calls use the new language, and
 * pops back to the settings page.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Augenatlas.lib.Model;
using com.evrevio.augenatlas.logic.Model;

namespace valtefen.atlas.android15.phone.Activities
{
  public class SettingsLanguageSelectFragment : VGCommonFragment
  {
    private static readonly Language[] Languages = { new Language { Name = LanguageName.German }, new Language { Name = LanguageName.English } };
    private ListView _list;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = inflater.Inflate(Resource.Layout.SettingsLanguageSelectFragment, container, false);
      _list = view.FindViewById<ListView>(Resource.Id.listViewSettingsLanguageSelect);
      _list.Adapter = new RowAdapter<Language>(Activity, Languages, l => Resource.Layout.SettingsLanguageSelectCellView,
        (row, l) => row.FindViewById<TextView>(Resource.Id.settingsLanguageSelectCell_Title).Text = l.Name.ToString());
      // e.Id equals the position, because RowAdapter returns positions as ids.
      _list.ItemClick += (s, e) => Select(Languages[(int)e.Id]);
      return view;
    }

    protected override void Load()
    {
      var current = new Language { Name = LocalAtlasModel.Instance.GetSettings().Language };
      _list.SetItemChecked(System.Array.IndexOf(Languages, current), true);
    }

    private void Select(Language language)
    {
      var settings = LocalAtlasModel.Instance.GetSettings();
      settings.Language = language.Name;
      LocalAtlasModel.Instance.SaveSettings(settings);
      // Reinitialising replaces Instance; without it the old language would stay in service calls
      // until an AtlasActivity is created again.
      XAtlasModel.Init(DefaultSettings.appID, DefaultSettings.ServiceEndpoint, language.Name.ToString());
      FragmentManager.PopBackStack();
    }
  }
}
