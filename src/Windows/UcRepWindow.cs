/*
 * Base for windows that list a parent's child entities in a Repeater.
 */
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.Windows
{
    public abstract class UcRepWindow<TParent, TChild> : UcDcWindow<TParent, TChild>,
                                                        IRepeaterViewUc<TParent, TChild>
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        /// <summary>
        /// Must be assigned before OnLoad, which calls DataBind on it.
        /// </summary>
        public Repeater RepeaterControl { get; set; }

        public override void OnLoad(object sender, System.EventArgs e)
        {
            // The base load runs first, so whatever it prepares is in place before the repeater
            // binds.
            base.OnLoad(sender, e);
            RepeaterControl.DataBind();
        }
    }
}
