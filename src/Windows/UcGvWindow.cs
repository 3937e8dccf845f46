/*
 * Grid-view window built on UcDcWindow that adds paging, sorting, row commands and a search panel.
 * OnInit calls the base first, so sort, filter and id are loaded before the grid events are wired
 * and the pager is configured from app settings. Sorting toggles direction itself, writes to the
 * data source select parameters and cancels the grid's own sort. Row commands set SelectedValue
 * from the row's data key, then redirect through DcControlRowCommand for navigation commands. The
 * search buttons show or hide the panel and rebind the grid, and the header's last cell shows the
 * page number after binding.
 */
using System;
using FenviTec.Common.System.String;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.WebUI.Windows {
	public abstract class UcGvWindow<TParent, TChild> : UcDcWindow<TParent, TChild>, IGridViewUc<TParent, TChild>
			where TParent : IDataEntities<TChild> where TChild : IDataEntity {
		private const string DefaultFirstPageText = "&lt;&lt; First";
		private const string DefaultLastPageText = "Last &gt;&gt;";
		private const string DefaultPreviousPageText = "&lt; Prev ";
		private const string DefaultNextPageText = "Nxt &gt;";
		private const string PageNoStyle = "Page {0}/{1}";

		private readonly int _defaultPageSize;
		private readonly int _defaultPageButtonCount;

		public GridView GvControl { get; set; }

		public Button SearchCancelButton { get; set; }
		public Button SearchClearButton { get; set; }
		public Button SearchSubmitButton { get; set; }

		protected UcGvWindow() {
			_defaultPageSize = ConfigurationManager.AppSettings["GridViewPageSize"].ToInt32();
			_defaultPageButtonCount = ConfigurationManager.AppSettings["GridViewPageButtonCount"].ToInt32();
		}
		
		public override void OnInit(object sender, EventArgs e) {
			base.OnInit(sender, e);

			if (GvControl == null) {
				return;
			}

			GvControl.RowCreated += GvControlRowCreated;
			GvControl.RowUpdating += GvControlRowUpdating;
			GvControl.Sorting += GvControlSorting;
			GvControl.RowCommand += GvControlRowCommand;
			GvControl.SelectedIndexChanging += GvControlSelectedIndexChanging;
			GvControl.DataBound += GvControlDataBound;

			if ( GvControl.AllowPaging ) {
				GvControl.PagerSettings.Mode = PagerButtons.NumericFirstLast;
				GvControl.PagerSettings.FirstPageText = DefaultFirstPageText;
				GvControl.PagerSettings.LastPageText = DefaultLastPageText;
				GvControl.PagerSettings.PreviousPageText = DefaultPreviousPageText;
				GvControl.PagerSettings.NextPageText = DefaultNextPageText;
				// 10 is GridView's default for both PageSize and PageButtonCount, so only values
				// left at the default are replaced by the configured ones.
				if ( GvControl.PageSize == 10 ) {
					GvControl.PageSize = _defaultPageSize;
				}
				if ( GvControl.PagerSettings.PageButtonCount == 10 ) {
					GvControl.PagerSettings.PageButtonCount = _defaultPageButtonCount;
				}
			}
		}

		public override void OnLoad(object sender, EventArgs e) {
			if (SearchShowButton != null) {
				SearchShowButton.Click += SearchShowClick;
			}

			if (SearchCancelButton != null) {
				SearchCancelButton.Click += SearchCancelClick;
			}

			if (SearchClearButton != null) {
				SearchClearButton.Click += SearchClearClick;
			}

			if (SearchSubmitButton != null) {
				SearchSubmitButton.Click += SearchSubmitClick;
			}

			base.OnLoad(sender, e);
		}

		protected virtual void GvControlRowCreated(object sender, GridViewRowEventArgs e) {
			// Row states are compared exactly, so only plain or alternating edit and insert rows
			// get the regular-expression setup.
			if (e.Row.RowState == (DataControlRowState.Alternate | DataControlRowState.Edit) || 
					e.Row.RowState == DataControlRowState.Edit ||
					e.Row.RowState == (DataControlRowState.Alternate | DataControlRowState.Insert) ||
					e.Row.RowState == DataControlRowState.Insert) {
				SetRegularExpressions(e.Row);
			}
		}

		protected virtual void GvControlRowUpdating(object sender, GridViewUpdateEventArgs e) {
			DcControlItemUpdatingInserting(sender, e.NewValues);
		}

		protected virtual void GvControlSorting(object sender, GridViewSortEventArgs e) {
			// Clicking the same column again flips the direction, so clicking Name twice gives
			// Ascending then Descending. A new column always starts Ascending.
			if (SortExpression != null && SortExpression == e.SortExpression) {
				SortDirection = SortDirection == DcSortDirection.Ascending ? DcSortDirection.Descending : DcSortDirection.Ascending;
			} else {
				SortExpression = e.SortExpression;
				SortDirection = DcSortDirection.Ascending;
			}

			DcDataSource.SelectParameters[SortExpressionKey].DefaultValue = SortExpression;
			DcDataSource.SelectParameters[SortDirectionKey].DefaultValue = SortDirection;
			// Cancelling stops the grid's built-in sort; the new select parameter defaults drive
			// the next bind instead.
			e.Cancel = true;
		}

		protected virtual void SetSelectedValueFromRowCommand(object sender, GridViewCommandEventArgs e) {
			var gridView = (GridView)sender;
			// Only commands raised from inside a data row carry a data key.
			if (((Control)e.CommandSource).NamingContainer.GetType() != typeof(GridViewRow)) {
				return;
			}

			var row = (GridViewRow)((Control)e.CommandSource).NamingContainer;
			// A missing key or an index outside DataKeys returns without changing SelectedValue; a
			// non-integer key is also ignored below.
			if (gridView.DataKeys == null || row == null || row.DataItemIndex < 0 || row.DataItemIndex >= gridView.DataKeys.Count || 
					gridView.DataKeys[row.DataItemIndex] == null || gridView.DataKeys[row.DataItemIndex].Value == null) {
				return;
			}

			int newSelectedValue;
			if (int.TryParse(gridView.DataKeys[row.DataItemIndex].Value.ToString(), out newSelectedValue)) {
				SelectedValue = newSelectedValue;
			}
		}

		public virtual void GvControlRowCommand(object sender, GridViewCommandEventArgs e) {
			// These commands are not treated as acting on a particular row's key.
			if (e.CommandName != FormCommand.New &&
					e.CommandName != FormCommand.Edit &&
					e.CommandName != FormCommand.Cancel &&
					e.CommandName != FormCommand.Page &&
					e.CommandName != FormCommand.Sort) {
				SetSelectedValueFromRowCommand(sender, e);
			}

			if (e.CommandName == FormCommand.Link && !string.IsNullOrEmpty(LinkUrl)) {
				FilterExpressions = GetLinkUrlFilterExpressions((string)e.CommandArgument);
			}

			// Only these commands redirect; selection goes through GvControlSelectedIndexChanging
			// instead.
			if (e.CommandName == FormCommand.New || e.CommandName == FormCommand.Next || e.CommandName == FormCommand.Previous || e.CommandName == FormCommand.Link || e.CommandName == FormCommand.Exit) {
				DcControlRowCommand(e.CommandName, (string)e.CommandArgument);
			}
		}

		protected virtual void GvControlSelectedIndexChanging(object sender, GridViewSelectEventArgs e) {
			var gridView = (GridView)sender;
			if (gridView == null || gridView.DataKeys == null || gridView.DataKeys[e.NewSelectedIndex] == null) {
				return;
			}

			// The first data key must hold an int, or the cast throws. Sort and filter values are
			// then taken from the select parameters, which hold the latest sort or search.
			SelectedValue = (int)gridView.DataKeys[e.NewSelectedIndex][GvControl.DataKeyNames[0]];
			SortExpression = DcDataSource.SelectParameters[SortExpressionKey].DefaultValue;
			SortDirection = DcDataSource.SelectParameters[SortDirectionKey].DefaultValue;
			FilterExpressions = DcDataSource.SelectParameters[FilterExpressionsKey].DefaultValue;
			DcControlRowCommand(FormCommand.Select, null);
		}

		private void GvControlDataBound(object sender, EventArgs e) {
			if (GvControl.HeaderRow == null) {
				return;
			}

			// The last header cell is filled only when blank or "&nbsp;", so page index 0 of 3
			// shows "Page 1/3".
			var tc = GvControl.HeaderRow.Cells[GvControl.HeaderRow.Cells.Count - 1];
			if (tc == null) {
				return;
			}

			if (string.IsNullOrEmpty(tc.Text) || tc.Text.Equals("&nbsp;")) {
				tc.Text = string.Format(PageNoStyle, GvControl.PageIndex + 1, GvControl.PageCount);
			}
		}
		
		private void SearchShowClick(object sender, EventArgs e) {
			ToggleSearchPanel();
		}

		private void SearchSubmitClick(object sender, EventArgs e) {
			GvControl.DataBind();
		}

		private void SearchClearClick(object sender, EventArgs e) {
			CancelSearch();
		}
		
		/// <summary>
		/// Cancel clears the search and hides the panel; Clear only clears it.
		/// </summary>
		private void SearchCancelClick(object sender, EventArgs e) {
			CancelSearch();
			ToggleSearchPanel();
		}
		
		private void CancelSearch() {
			ClearFormControls(SearchPanel);
			// Both the property and the select parameter are reset, then the grid rebinds with the
			// default filter.
			DcDataSource.SelectParameters[FilterExpressionsKey].DefaultValue = FilterExpressions = DefaultFilterExpressions;
			GvControl.DataBind();
		}

		/// <summary>
		/// Both are flipped, so if they start opposite, exactly one of the panel and the show
		/// button is visible.
		/// </summary>
		private void ToggleSearchPanel() {
			if (SearchPanel != null) {
				SearchPanel.Visible = !SearchPanel.Visible;
			}

			if (SearchShowButton != null) {
				SearchShowButton.Visible = !SearchShowButton.Visible;	
			}
		}
		
		/// <summary>
		/// One day is added so that a "to" date includes all of that day. For example, "01/03/2024"
		/// becomes midnight of the following day, written with the current culture. An unparseable
		/// value throws FormatException.
		/// </summary>
		protected string GetSearchDateTo(string searchDateTo) {
			if (!string.IsNullOrEmpty(searchDateTo)) {
				DateTime dt = Convert.ToDateTime(searchDateTo);
				dt = dt.AddDays(1);

				return dt.ToString();
			}

			return null;
		}
	}
}
