/*
 * Shared constant; FLOAT_ZERO is the zero float AtlasActivity passes to BurgerMenu.GetDrawerView.
 */
namespace com.evrevio.augenatlas.logic.Model.Helpers
{
  public static class Constants
  {
    public const float FLOAT_ZERO = 0f;
  }
}
