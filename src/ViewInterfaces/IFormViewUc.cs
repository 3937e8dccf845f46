/*
 * Adds Init and Load handlers to the form contract, with the EventHandler signature so they can be
 * attached to those events.
 */
using System;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IFormViewUc : IFormViewBase
    {
        void OnInit(object sender, EventArgs args);
        void OnLoad(object sender, EventArgs args);
    }
}
