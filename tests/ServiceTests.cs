/*
 * Calls the server's search directly, through the extern alias and without the app host, to check
 * case-insensitive matching filtered by language.
 */
extern alias server;

public class ServiceTests
{
  [Fact]
  public void SearchFindsTheWordInTheAskedLanguageOnly()
  {
    var service = new server::AtlasServiceImpl();
    // "ULCER" finds items 1001 and 1002, so matching ignores case.
    Assert.Equal(new[] { 1001, 1002 }, service.Search("ULCER", "English").Items.Select(i => i.Id));
    Assert.Equal(new[] { 101 }, service.Search("ulcer", "English").Cases.Select(c => c.Id));
    // The same word in German finds no items; German items match "ulkus" instead.
    Assert.Empty(service.Search("ulcer", "German").Items);
    Assert.Equal(new[] { 1011, 1012 }, service.Search("ulkus", "German").Items.Select(i => i.Id));
  }
}
