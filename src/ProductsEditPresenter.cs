/*
 * Declares an empty presenter class with no members or behaviour.
 */
using System.Web;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI
{
    public class ProductsEditPresenter
    {
    }
}
