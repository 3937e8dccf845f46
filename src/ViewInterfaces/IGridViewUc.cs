/*
 * Adds to the grid contract an Em member typed by a parent collection and its child entity type,
 * plus Init and Load handlers and a selected value.
 */
using System;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IGridViewUc<TParent, TChild> : IGridViewBase, IDataBoundViewBase
        where TParent : IDataEntities<TChild>
        where TChild : IDataEntity
    {
        IEmBase<TParent, TChild> Em { get; set; }

        void OnInit(object sender, EventArgs args);
        void OnLoad(object sender, EventArgs args);
        /// <summary>
        /// The selection is held as an int, so the chosen row is identified by an integer value.
        /// </summary>
        int SelectedValue { get; set; }
    }
}
