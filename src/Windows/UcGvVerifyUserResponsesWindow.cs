/*
 * Grid-view window for verify-user responses: OnInit assigns an EmVerifyUserResponses data manager
 * to Em, then runs the base initialisation.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
  /// <summary>
  /// Summary description for UcGvVerifyUserResponsesWindow
  /// </summary>
  public class UcGvVerifyUserResponsesWindow :
    UcGvWindow <VerifyUserResponses, VerifyUserResponsesVerifyUserResponse>
  {
    public override void OnInit (Object sender, EventArgs e)
    {
      Em = new EmVerifyUserResponses ();
      
      base.OnInit (sender, e);
    }
  }
}
