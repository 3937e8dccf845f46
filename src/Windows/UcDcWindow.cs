/*
 * Generic base for windows whose data control is bound to an ObjectDataSource. It carries four
 * values between requests: sort expression, sort direction, filter expressions and selected id.
 * These come from the query string at init, go to the select method as input parameters, and come
 * back out as redirect query strings or a control-state string. Data source handlers are attached
 * in OnLoad. Selected HTML-decodes and date-formats returned entities, and Updating fills the
 * original-values object from the stored record. Inserted selects the new id and redirects through
 * DcControlRowCommand, which picks the target id by command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FenviTec.Common.System.String;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows {
	public class UcDcWindow<TParent, TChild> : UcFormWindow where TParent : IDataEntities<TChild> where TChild : IDataEntity {
		/// <summary>
		/// With this format, the original value for an update parameter named "Title" is passed as
		/// "oldTitle".
		/// </summary>
		public const string OldValuesParamFormatString = "old{0}";

		public const string SortExpressionKey = "SortExpression";
		public const string SortDirectionKey = "SortDirection";
		public const string FilterExpressionsKey = "FilterExpressions";
		public const string SelectedValueKey = "ID";

		/// <summary>
		/// Control state looks like "SortExpression|x;SortDirection|y;FilterExpressions|z;ID|7".
		/// URL-encoding the values keeps ";" and "|" out of them.
		/// </summary>
		private const string CsParamValSep = "|";
		private const string CsValSep = ";";

		private string _controlState;

		public ObjectDataSource DcDataSource { get; set; }

		public IEmBase<TParent, TChild> Em { get; set; }

		public int SelectedValue { get; set; }
		public bool Personalise { get; set; }
		public int PrevId { get; set; }
		public int NextId { get; set; }
		public string DefaultFilterExpressions { get; set; }
        public HtmlGenericControl SearchPanel { get; set; }
		public Button SearchShowButton { get; set; }
		public string SortExpression { get; set; }
		public string SortDirection { get; set; }
		public string FilterExpressions { get; set; }
		public string LinkUrlFilterExpressions { get; set; }

		/// <summary>
		/// The getter rebuilds the string from the current properties on every read. The setter
		/// stores the string and immediately copies its values into the properties.
		/// </summary>
		public string ControlState {
			get {
				_controlState = EncodeControlState();
				return _controlState;
			}
			set {
				_controlState = value;
				DecodeControlState();
			}
		}

		public UcDcWindow() {
			DropDownFirstValue = "0";
			DropDownFirstText = "N/A";
		}

		public override void OnInit(object sender, EventArgs e) {

			// An id already set (for example from control state) skips the query string read. Even
			// when the read runs, it only fills values that are still empty.
			if (SelectedValue <= 0) {
				GetSortExpressionDirectionFiltersId();
			}

			// Cleared on every init, so code that later resets filters to this value gets null
			// unless it is set again after this point.
			DefaultFilterExpressions = null;

			if (DcDataSource != null) {
				// CompareAllValues makes the data source pass both the original and the new object
				// to the update method. DcDataSourceUpdating relies on this through
				// InputParameters[0] and [1].
				DcDataSource.ConflictDetection = ConflictOptions.CompareAllValues;
				DcDataSource.OldValuesParameterFormatString = OldValuesParamFormatString;
			}

			base.OnInit(sender, e);
		}

		public override void OnLoad(object sender, EventArgs e) {
			if (DcDataSource != null) {
				DcDataSource.Selecting += DcDataSourceSelecting;
				DcDataSource.Selected += DcDataSourceSelected;
				DcDataSource.Updating += DcDataSourceUpdating;
				DcDataSource.Updated += DcDataSourceUpdated;
				DcDataSource.Inserted += DcDataSourceInserted;
			}

			base.OnLoad(sender, e);
		}

		protected virtual void DcDataSourceSelecting(object sender, ObjectDataSourceSelectingEventArgs e) {
			// Filters are rebuilt just before each select, so the person filter from
			// SetFilterExpressions is part of the query.
			SetFilterExpressions();

			// These keys must match the select method's parameter names.
			IDictionary d = e.InputParameters;
			d[SortExpressionKey] = SortExpression;
			d[SortDirectionKey] = SortDirection;
			d[FilterExpressionsKey] = FilterExpressions;
		}

		protected void DcDataSourceSelected(object sender, ObjectDataSourceStatusEventArgs e) {
			// A direct cast, so the select method must return TChild[]; any other non-null type
			// throws InvalidCastException.
			var child = (TChild[])e.ReturnValue;
			if (child == null) {
				return;
			}

			var t = typeof(TChild);
			foreach ( var p in child ) {
				if (!Equals(p, default(TChild))) {
					foreach (var pi in t.GetProperties()) {
						if (pi.GetValue(p, null) == null) {
							continue;
						}

						DateTime dateValue;
						// DateTime values are reformatted with DateFormat. Every other non-null
						// property is HTML-decoded through its ToString text, so "Tom &amp; Jerry"
						// becomes "Tom & Jerry". The result is then converted back to the
						// property's type.
						var val = pi.PropertyType == typeof(DateTime) && DateTime.TryParse(pi.GetValue(p, null).ToString(), out dateValue) ? dateValue.ToString(DateFormat) : HttpContext.Current.Server.HtmlDecode(pi.GetValue(p, null).ToString());
						if (val != null) {
							pi.SetValue(p, Convert.ChangeType(val, pi.PropertyType), null);
						}
					}
				}
			}
		}

		protected virtual void DcDataSourceUpdating(object sender, ObjectDataSourceMethodEventArgs e) {
			// The stored record is reloaded by SelectedValue. If none is found, the
			// original-values object is left as posted.
			var child = Em.SelectChildById(SelectedValue);
			if (Equals(child, default(TChild))) {
				return;
			}

			var oldChild = (TChild) e.InputParameters[0];
			var newChild = (TChild) e.InputParameters[1];
			foreach (Parameter p in DcDataSource.UpdateParameters) {
				var pi = child.GetType().GetProperty(p.Name);
				if (pi == null) {
					continue;
				}

				// For each update parameter that names a property, the original object gets the
				// stored value, so the conflict comparison uses database values. Null strings on
				// the new object become empty strings.
				pi.SetValue(oldChild, pi.GetValue(child, null), null);
				if (pi.PropertyType == typeof(string) && pi.GetValue(newChild, null) == null) {
					pi.SetValue(newChild, string.Empty, null);
				}
			}

			if (string.IsNullOrEmpty(Em.Message)) {
				return;
			}

			ErrorContentLabel.Text = Em.Message;
		}

		protected virtual void DcDataSourceUpdated(object sender, ObjectDataSourceStatusEventArgs e) {
			if (string.IsNullOrEmpty(Em.Message)) {
				return;
			}

			ErrorContentLabel.Text = Em.Message;
		}

		protected void DcDataSourceInserted(object sender, ObjectDataSourceStatusEventArgs e) {
			int newId;
			// The insert method's return value must parse as an int, or no redirect follows.
			if (!int.TryParse(Convert.ToString(e.ReturnValue), out newId)) {
				return;
			}

			SelectedValue = newId;
			DcControlRowCommand(FormCommand.Select, null);
		}

		public virtual void DcControlRowCommand(string commandName, string commandArgument) {
			// An empty redirect target stops here, so SelectedValue and RedirectUrl stay
			// unchanged.
			var redirectFilename = GetRedirectUrl(commandName, commandArgument);
			if (string.IsNullOrEmpty(redirectFilename)) {
				return;
			}

			// Commands not listed here, such as Select, keep the current SelectedValue. Cancel
			// goes back to PrevId.
			switch (commandName) {
				case FormCommand.Next:
					SelectedValue = NextId;
					break;

				case FormCommand.Previous:
					SelectedValue = PrevId;
					break;

				case FormCommand.New:
					SelectedValue = 0;
					break;

				case FormCommand.Cancel:
					SelectedValue = PrevId;
					break;
			}

			// Produces a URL like
			// "page.aspx?SortExpression=Name&SortDirection=...&FilterExpressions=...&ID=7".
			// Response.Redirect then ends the current request.
			RedirectUrl = AppendQuerystringToFilename(redirectFilename, SortExpression, SortDirection, FilterExpressions, SelectedValue);
			if (HttpContext.Current != null && HttpContext.Current.Response != null) {
				HttpContext.Current.Response.Redirect(RedirectUrl);
			}
		}

		protected void DcControlItemUpdatingInserting(object sender, IOrderedDictionary values) {
			// The loop enumerates a Hashtable copy because it writes back into values; writing
			// into the collection being enumerated would throw.
			foreach (DictionaryEntry pair in new Hashtable(values)) {
				if (pair.Value == null) {
					continue;
				}
				DateTime dtValue;
				var pi = typeof(TChild).GetProperty(pair.Key.ToString());
				// The inverse of DcDataSourceSelected: dates are normalised to DateFormat, and
				// everything else is HTML-encoded, so "a<b" is stored as "a&lt;b".
				values[pair.Key] = pi != null && pi.PropertyType == typeof(DateTime) && DateTime.TryParse(pair.Value.ToString(), out dtValue) ? dtValue.ToString(DateFormat) : HttpContext.Current.Server.HtmlEncode(values[pair.Key].ToString());
			}
		}

		protected string GetLinkUrlFilterExpressions(string commandArg) {
			if (string.IsNullOrEmpty(LinkUrlFilterExpressions)) {
				return null;
			}

			var sbLinkUrlFilterExpressions = new StringBuilder();
			// LinkUrlFilterExpressions is a format string where {0} is the selected id and {1} the
			// command argument. For example, "ParentID={0}" with SelectedValue 7 gives
			// "ParentID=7".
			sbLinkUrlFilterExpressions.AppendFormat(LinkUrlFilterExpressions, SelectedValue, commandArg);
			return sbLinkUrlFilterExpressions.ToString();
		}

		protected string AppendQuerystringToFilename(string filename, string sortExpression, string sortDirection, string filterExpressions, int selectedValue) {
			if (string.IsNullOrEmpty(filename)) {
				return null;
			}

			HttpServerUtility server = HttpContext.Current.Server;
			var sbRedirectUrl = new StringBuilder(filename);
			sbRedirectUrl.AppendFormat("?{0}={1}", SortExpressionKey, server.UrlEncode(sortExpression));
			sbRedirectUrl.AppendFormat("&{0}={1}", SortDirectionKey, server.UrlEncode(sortDirection));
			sbRedirectUrl.AppendFormat("&{0}={1}", FilterExpressionsKey, server.UrlEncode(filterExpressions));
			sbRedirectUrl.AppendFormat("&{0}={1}", SelectedValueKey, selectedValue);
			return sbRedirectUrl.ToString();
		}

		/// <summary>
		/// With Personalise on, the person's foreign-key filter is appended with " and ". For
		/// example, "Status=1" for person 42 becomes "Status=1 and &lt;key&gt;=42". No person id
		/// throws.
		/// </summary>
		protected virtual void SetFilterExpressions() {
			var sbFe = new StringBuilder(FilterExpressions);
			if (Personalise) {
				var auth = new Authentication();
				int personId = auth.GetPersonId();
				if (personId != 0) {
					var personManager = new EmPeople();
					if (sbFe.Length > 0) {
						sbFe.Append(" and ");
					}
					sbFe.AppendFormat("{0}={1}", personManager.ForeignKeyFieldName, personId);
				} else {
					throw new Exception("UserID cannot be found.");
				}
			}

			FilterExpressions = sbFe.ToString();
		}

		/// <summary>
		/// Escapes a free text value so that it can be used as a quoted literal in a filter expression.
		/// </summary>
		protected static string EscapeFilterValue(string value) {
			// Quotes are doubled for the literal, and braces are doubled so the result survives
			// being used as a format string. For example, "O'Brien {x}" becomes "O''Brien {{x}}".
			// The value must not be null.
			return value.Replace("'", "''").Replace("{", "{{").Replace("}", "}}");
		}

		/// <summary>
		/// Only values still empty are read from the query string, so values from markup or control
		/// state take precedence.
		/// </summary>
		protected virtual void GetSortExpressionDirectionFiltersId() {
			if (string.IsNullOrEmpty(SortExpression)) {
				SortExpression = WebUtils.GetValueFromQueryStringAsString(SortExpressionKey);
			}
			if (string.IsNullOrEmpty(SortDirection)) {
				SortDirection = WebUtils.GetValueFromQueryStringAsString(SortDirectionKey);
			}

			if (string.IsNullOrEmpty(FilterExpressions)) {
				FilterExpressions = WebUtils.GetValueFromQueryStringAsString(FilterExpressionsKey);
			}
			if (SelectedValue <= 0) {
				SelectedValue = WebUtils.GetValueFromQueryStringAsInt(SelectedValueKey);
			}
		}

		private string EncodeControlState() {
           var sbCs = new StringBuilder();
           sbCs.Append(SortExpressionKey).Append(CsParamValSep).Append(HttpUtility.UrlEncode(SortExpression));
           sbCs.Append(CsValSep).Append(SortDirectionKey).Append(CsParamValSep).Append(HttpUtility.UrlEncode(SortDirection));
           sbCs.Append(CsValSep).Append(FilterExpressionsKey).Append(CsParamValSep).Append(HttpUtility.UrlEncode(FilterExpressions));
           sbCs.Append(CsValSep).Append(SelectedValueKey).Append(CsParamValSep).Append(SelectedValue);

           return sbCs.ToString();
		}

		private void DecodeControlState() {
			if (_controlState == null) {
				return;
			}
			// The encoded form always contains all four keys. Each select parameter must also be
			// named after one of them, because cs returns null for any other name and ToString
			// would throw.
			SortedList cs = GetControlStateParams();

			SortExpression = cs[SortExpressionKey].ToString();
			SortDirection = cs[SortDirectionKey].ToString();
			FilterExpressions = cs[FilterExpressionsKey].ToString();
			SelectedValue = cs[SelectedValueKey].ToString().ToInt32();

			if (DcDataSource == null) {
				return;
			}

			foreach (Parameter param in DcDataSource.SelectParameters) {
				if (!Equals(param.DefaultValue, cs[param.Name].ToString())) {
					param.DefaultValue = cs[param.Name].ToString();
				}
			}
		}

		private SortedList GetControlStateParams() {
			var sl = new SortedList();
			// Each ";" segment must contain a "|", or index 1 throws. A repeated key makes
			// SortedList.Add throw.
			string[] csSplit = _controlState.Split(new[] { CsValSep }, StringSplitOptions.None);
			foreach (string s in csSplit) {
				string[] paramValSplit = s.Split(new[] { CsParamValSep }, StringSplitOptions.None);
				sl.Add(paramValSplit[0], HttpUtility.UrlDecode(paramValSplit[1]));
			}

			return sl;
		}
	}
}
