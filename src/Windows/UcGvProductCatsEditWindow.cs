/*
 * Grid-view window for product categories: OnInit assigns an EmProductCats data manager to Em,
 * then runs the base initialisation.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
  /// <summary>
  /// Summary description for UcGvProductCatsEditWindow
  /// </summary>
  public class UcGvProductCatsEditWindow :
    UcGvWindow <ProductCats, ProductCatsProductCat>
  {
    public override void OnInit (Object sender, EventArgs e)
    {
      Em = new EmProductCats ();
      
      base.OnInit (sender, e);
    }
  }
}
