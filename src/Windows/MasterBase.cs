namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using FenviTec.Common.Web;
    using FenviTec.Common.Web.UI.WebControls;
    using FenviTec.Publisher.Data;
    using FenviTec.Publisher.Data.DataManagers;

    /// <summary>
    /// Represents the base functionality of a master page for the web site
    /// </summary>
    public class MasterBase : MasterPage, IMasterBase
    {
        #region Private Fields

        private const string HighlightedClassName = "menuHighlighted";
        private const string SitemapPageTitle = "pageTitle";
        private const string HttpEquiv = "P3P";
        private const string TitleConcatChars = " | ";

        private readonly string _websitePath;
        private readonly string _organisationName;

        private SiteMapNodeItem _previousItem;

        #endregion Private Fields

        #region Protected Fields

        protected HtmlGenericControl MetaKeywords;
        protected HtmlGenericControl MetaDescription;
        protected HtmlGenericControl MetaPrivacy;
        protected GoogleAnalytics GoogleAnalytics;
        protected Repeater MainSubSiteMapRepeater0;
        protected Repeater MainSubSiteMapRepeater1;

        #endregion Protected Fields

        #region Constructors

        /// <summary>
        /// Returns an instance of the <see cref="MasterBase"/> class
        /// </summary>
        public MasterBase()
        {
            Init += MasterBase_Init;
            Load += MasterBase_Load;

            _organisationName = ReplaceUnderscores(ConfigurationManager.AppSettings["Organisation_Name"]);
            DomainName = ConfigurationManager.AppSettings["Domain_Name"];
            _websitePath = ConfigurationManager.AppSettings["Website_Path"];
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Initialises the page after all its child controls and user control instances have been initialised void
        /// </summary>
        private void MasterBase_Init(object sender, EventArgs e)
        {
            // Hooked during Init so the handler is attached before the path creates its items;
            // MainSiteMapPath must already be assigned here or this throws.
            MainSiteMapPath.ItemCreated += MainSiteMapPathItemCreated;
        }

        /// <summary>
        /// Performs the page logic once all the server controls on the page load when the page is requested
        /// </summary>
        private void MasterBase_Load(object sender, EventArgs e)
        {
            // Runs first because the title, meta and content title steps read
            // MainSiteMapPath.Provider, which should be the domain's provider by then.
            AssignSiteMapDataSources();
            UpdateGoogleAnalytics();

            HttpContext.Current.Response.AddHeader("Pragma", "no-cache");

            AddPrivacy();

            // Must be set before AddMeta, which falls back to Page.Header.Title when neither the
            // site map node nor the database supplies a value.
            Page.Header.Title = GetPageTitle();
            AddMeta("Keywords");
            AddMeta("Description");

            // The favicon is inserted at index 0 while stylesheets and scripts are appended, so
            // scripts always follow the stylesheets in the head.
            AddFavicon();
            AddStyleSheets();
            AddJavascript();

            SetContentTitle();
            SetHeaderLink();
            SetFooter();
        }

        /// <summary>
        /// Hides the home and divider items of the site map path on the landing page and its descendants
        /// </summary>
        private void MainSiteMapPathItemCreated(object sender, SiteMapNodeItemEventArgs e)
        {
            // ChildNodes[0] of the root is taken as the landing page, so the root must have at
            // least one child node once both provider nodes are non-null.
            if (MainSiteMapPath.Provider.RootNode != null && MainSiteMapPath.Provider.CurrentNode != null)
            {
                // If the current node is the landing page or the current node is a descendant of the landing page node then
                if (MainSiteMapPath.Provider.CurrentNode == MainSiteMapPath.Provider.RootNode.ChildNodes[0] || MainSiteMapPath.Provider.CurrentNode.IsDescendantOf(MainSiteMapPath.Provider.RootNode.ChildNodes[0]))
                {
                    // remove the home and the divider element (Mono numbers the items from the current node
                    // and creates the divider before home, so the divider is the item created next to home)
                    if (e.Item.ItemType == SiteMapNodeItemType.Root || (_previousItem != null && _previousItem.ItemType == SiteMapNodeItemType.Root && e.Item.ItemType.Equals(SiteMapNodeItemType.PathSeparator)))
                    {
                        e.Item.Visible = false;
                    }

                    // Covers the order where the divider is created before home: when the home
                    // item arrives, the divider created just before it is hidden too.
                    if (e.Item.ItemType == SiteMapNodeItemType.Root && _previousItem != null && _previousItem.ItemType.Equals(SiteMapNodeItemType.PathSeparator))
                    {
                        _previousItem.Visible = false;
                    }
                }
            }

            // Remembers the last item so the next ItemCreated call can tell whether a divider sits
            // next to home; this relies on the items of one path being created in sequence on this
            // instance.
            _previousItem = e.Item;
        }

        #endregion Event Handlers

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="ContentPlaceHolder"/> that contains meta privacy
        /// information
        /// </summary>
        public ContentPlaceHolder MetaPrivacyPlaceHolder { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ContentPlaceHolder"/> that contains meta description
        /// information
        /// </summary>
        public ContentPlaceHolder MetaDescriptionPlaceHolder { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ContentPlaceHolder"/> that contains meta keyword
        /// information
        /// </summary>
        public ContentPlaceHolder MetaKeywordsPlaceHolder { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SiteMapPath"/> that represents a sitemap for the current
        /// site
        /// </summary>
        public SiteMapPath MainSiteMapPath { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SiteMapDataSource"/> that represents a sitemap for the current
        /// site
        /// </summary>
        public SiteMapDataSource MainSiteMapDataSource { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SiteMapDataSource"/> that represents a sitemap for the current
        /// site
        /// </summary>
        public SiteMapDataSource MainSubSiteMapDataSource { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SiteMapDataSource"/> that represents a sitemap for the current
        /// </summary>
        public SiteMapDataSource PathSiteMapDataSource { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="HtmlGenericControl"/> that is the head element of the page html
        /// </summary>
        public HtmlGenericControl PageHead { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="HtmlGenericControl"/> that is the body of the page html
        /// </summary>
        public HtmlGenericControl PageBody { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="HyperLink"/> that returns to the home page
        /// </summary>
        public HyperLink HeaderLink { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Label"/> where to display the copyright year
        /// </summary>
        public Label CopyrightYearLabel { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Label"/> where to display the copyright company
        /// </summary>
        public Label CopyrightCompanyLabel { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="HtmlGenericControl"/> where to dislpay the page title
        /// </summary>
        public HtmlGenericControl ContentTitleText { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="HtmlGenericControl"/> the page title image
        /// </summary>
        public HtmlGenericControl ContentTitleImage { get; set; }

        /// <summary>
        /// Gets the domain name of the site
        /// </summary>
        public string DomainName { get; private set; }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Gets the css class that should style the page
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        protected string GetMenuNodeCssClass(SiteMapNode node)
        {
            // Null rather than an empty string when the node is not active.
            var menuNodeCssClass = IsMenuNodeActive(node) ? HighlightedClassName : null;

            return menuNodeCssClass;
        }

        /// <summary>
        /// Determines whether the given node is active
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        protected bool IsMenuNodeActive(SiteMapNode node)
        {
            var active = true;

            // Without a current node nothing is highlighted.
            if (MainSiteMapPath == null || MainSiteMapPath.Provider.CurrentNode == null)
            {
                return false;
            }

            // e.g. Analysis/ReportingPeriodReport
            var path1 = Path.Combine(Path.GetDirectoryName(node.Url),
                Path.GetFileNameWithoutExtension(node.Url));

            // e.g. Analysis/ReportingPeriodReport
            var path2 = Path.Combine(Path.GetDirectoryName(MainSiteMapPath.Provider.CurrentNode.Url),
                Path.GetFileNameWithoutExtension(MainSiteMapPath.Provider.CurrentNode.Url));

            // if the directories of the node and the current node are the same

            if (!path1.Equals(path2))
            {
                // if the current node is not equal to the current node being checked

                if (!MainSiteMapPath.Provider.CurrentNode.Equals(node))
                {
                    // check whether the current node is a descendant of the node being checked

                    if (!MainSiteMapPath.Provider.CurrentNode.IsDescendantOf(node))
                    {
                        // A node counts as active when its URL matches the current page ignoring
                        // the extension (e.g. Analysis/Report.aspx and Analysis/Report), when it
                        // is the current node, or when the current node lies below it.
                        active = false;
                    }
                }
            }

            return active;
        }

        /// <summary>
        /// Gets the access key for the item being databound
        /// </summary>
        /// <returns>A string holding the admin reference of the account</returns>
        protected string GetAccessKey(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Any non-string value throws InvalidCastException; null passes through as null.
            return (string)value;
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// assigns the sitemap data sources
        /// </summary>
        private void AssignSiteMapDataSources()
        {
            if (MainSiteMapDataSource != null)
            {
                // DomainName doubles as the site map provider name, so the Domain_Name setting has
                // to match a configured provider.
                MainSiteMapDataSource.SiteMapProvider = DomainName;
            }

            // give the site map header control its provider
            if (MainSiteMapPath != null)
            {
                MainSiteMapPath.SiteMapProvider = DomainName;
            }

            // the main sub nav menu items
            if (MainSubSiteMapDataSource != null)
            {
                MainSubSiteMapDataSource.SiteMapProvider = DomainName;
            }
        }

        /// <summary>
        /// adds an additional meta tag to the current page
        /// </summary>
        private void AddMeta(string metaElementName)
        {
            string key;
            HtmlGenericControl meta;

            // Any name other than "Keywords" is treated as the description.
            if (metaElementName.Equals("Keywords"))
            {
                meta = MetaKeywords;
                key = "MetaKeywords";
            }
            else
            {
                meta = MetaDescription;
                key = "MetaDescription";
            }

            // set the meta data - (keywords or descriptions)

            if (meta != null)
            {
                // set the name attribute "keyword" or "description" for a meta tag

                if (meta.Attributes["name"] == null)
                {
                    // Attributes already set in markup are kept; the name is lower-cased, e.g.
                    // "keywords".
                    meta.Attributes.Add("name", metaElementName.ToLower());
                }

                // set the content attribute

                if (meta.Attributes["content"] == null)
                {
                    meta.Attributes.Add("content", string.Empty);
                }

                // 'MetaKeywords' to 'metaKeywords'
                var metaLowerCase = key.Substring(0, 1).ToLower() + key.Substring(1);

                // get the meta data from the web.sitemap
                if (MainSiteMapPath != null && MainSiteMapPath.Provider.CurrentNode != null &&
                    !string.IsNullOrEmpty(MainSiteMapPath.Provider.CurrentNode[metaLowerCase]))
                {
                    // Lookup order: the site map node attribute (e.g. metaKeywords), then the
                    // EmUserMessages entry for the key, then the page title.
                    meta.Attributes["content"] =
                        MainSiteMapPath.Provider.CurrentNode[metaLowerCase];
                }
                else
                {
                    // get the meta data from the database   
                    var emUserMessages = new EmUserMessages();

                    // if database meta data for the page exists
                    if (emUserMessages.SelectChildByKey(key) != null &&
                        !string.IsNullOrEmpty(emUserMessages.SelectChildByKey(key).Message))
                    {
                        meta.Attributes["content"] =
                            emUserMessages.SelectChildByKey(key).Message;
                    }
                    else
                    {
                        // otherwise use the page title for the page meta data
                        meta.Attributes["content"] = Page.Header.Title;
                    }
                }
            }
        }

        /// <summary>
        /// adds the relevant javascript to the html header element
        /// </summary>
        private void AddJavascript()
        {
            // e.g. Common/Javascript
            var relativeJavascriptDir = string.Format("{0}/{1}",
                                                      ConfigurationManager.AppSettings["Asset_Dir"],
                                                      ConfigurationManager.AppSettings["Javascript_Dir"]);

            // e.g. c:\dev\webprojectsfullauth\Publisher4\Publisher4.WebUI\Common\Javascript
            var absoluteJavascriptDir = HttpServerUtilityHelper.MapPath(ConfigurationManager.AppSettings["App_Path"], Path.Combine(_websitePath, relativeJavascriptDir));
            
            if (Directory.Exists(absoluteJavascriptDir))
            {
                // Subfolders are searched too; a file at Menu/Report.min.js gets the ID
                // Menu_Report.minJavascript and a src ending in the script folder followed by
                // /Menu/Report.min.js.
                var files = Directory.GetFiles(absoluteJavascriptDir, "*.js", SearchOption.AllDirectories);
                
                foreach (var filepath in files)
                {
                    // e.g. Menu/AnalysisReportingPeriod.min.js
                    var relativeFilepath = filepath.Substring(absoluteJavascriptDir.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                    var scriptControl = new HtmlGenericControl("script") { ID = Path.ChangeExtension(relativeFilepath, null).Replace('/', '_') + "Javascript" };
                    scriptControl.Attributes.Add("type", "text/javascript");

                    // e.g. ../../Common/Javascript/AnalysisReportingPeriod.min.js
                    scriptControl.Attributes.Add("src", GetRelativePrefix() + relativeJavascriptDir + "/" + relativeFilepath);

                    // AddAt at Count appends, keeping the order GetFiles returned.
                    Page.Header.Controls.AddAt(Page.Header.Controls.Count, scriptControl);
                }
            }
        }

        /// <summary>
        /// Gets the relative prefix
        /// </summary>
        /// <returns></returns>
        private static string GetRelativePrefix()
        {
            // e.g. ../../

            var prefix = string.Empty;

            // /Analysis/Visit.aspx
            if (HttpContext.Current.Request.CurrentExecutionFilePath.Contains("/"))
            {
                // e.g. /cv/Client/ManagementSummary.aspx
                var currentExecutionFilePath = HttpContext.Current.Request.CurrentExecutionFilePath;

                // Example: /cv/Client/ManagementSummary.aspx splits into "", cv, Client and
                // ManagementSummary.aspx; the leading empty segment and the file name are not
                // folders, so 4 - 2 gives "../../". A page at /Visit.aspx gets an empty prefix.
                var executionFilePathSegments = currentExecutionFilePath.Split('/');
                
                if (executionFilePathSegments.Length > 1)
                {
                    for (var i = 0; i < executionFilePathSegments.Length - 2; i++)
                    {
                        prefix = prefix + "../";
                    }
                }
            }

            return prefix;
        }

        /// <summary>
        /// Adds the relevant style sheets to the html header element
        /// </summary>
        private void AddStyleSheets()
        {
            // e.g. Common/Style
            var relativeCssDir = Path.Combine(
                ConfigurationManager.AppSettings["Asset_Dir"],
                ConfigurationManager.AppSettings["CSS_Dir"]);

            // e.g. c:\dev\webprojectsfullauth\Publisher4\Publisher4.WebUI\WebsiteTest\Common\Style
            var absoluteCssDir = HttpServerUtilityHelper.MapPath(ConfigurationManager.AppSettings["App_Path"],Path.Combine(_websitePath, relativeCssDir));

            if (Directory.Exists(absoluteCssDir))
            {
                // Only the top folder is searched, unlike the script search.
                var files = Directory.GetFiles(absoluteCssDir, "*.css");

                foreach (var filepath in files)
                {
                    var cssControl = new HtmlLink { ID = Path.GetFileNameWithoutExtension(filepath) };
                    cssControl.Attributes.Add("type", "text/css");
                    cssControl.Attributes.Add("rel", "stylesheet");

                    // e.g. ~/WebsiteTest/Common/Style/AnalysisReportingPeriod.css
                    cssControl.Href = "~/" + _websitePath + relativeCssDir + "/" + Path.GetFileName(filepath);

                    Page.Header.Controls.Add(cssControl);
                }
            }
        }

        /// <summary>
        /// adds an favicon link to the page
        /// </summary>
        private void AddFavicon()
        {
            var link = new HtmlLink();
            link.Attributes.Add("rel", "shortcut icon");
            // Favicon_Path is likewise appended directly after Website_Path.
            link.Attributes.Add("href", "~/" + _websitePath + ConfigurationManager.AppSettings["Favicon_Path"]);

            Page.Header.Controls.AddAt(0, link);
        }

        /// <summary>
        /// Assigns a url to the website header
        /// </summary>
        private void SetHeaderLink()
        {
            if (HeaderLink != null)
            {
                // FormsAuthentication.DefaultUrl is the page forms authentication sends users to
                // after login.
                HeaderLink.NavigateUrl = FormsAuthentication.DefaultUrl;
            }
        }

        /// <summary>
        /// replaces any underscores in the given string
        /// </summary>
        private static string ReplaceUnderscores(string stringToReplace)
        {
            // e.g. c: Virtual_Phone_PBX

            if (!string.IsNullOrEmpty(stringToReplace) && stringToReplace.Contains("_"))
            {
                // Null or empty input is returned unchanged.
                stringToReplace = stringToReplace.Replace('_', ' ');
            }

            return stringToReplace;
        }

        /// <summary>
        /// adds a privacy compact policy header to the page
        /// </summary>
        private void AddPrivacy()
        {
            if (MetaPrivacy != null)
            {
                // set the http equiv attribute "P3P" for a p3p policy

                if (MetaPrivacy.Attributes["http-equiv"] == null)
                {
                    MetaPrivacy.Attributes.Add("http-equiv", HttpEquiv);
                }

                // set the content attribute

                if (MetaPrivacy.Attributes["content"] == null)
                {
                    MetaPrivacy.Attributes.Add("content", string.Empty);
                }

                // C=”<token/1> <token/2> …”  
                var compactPolicyString = ConfigurationManager.AppSettings["Compact_Policy"];

                // U=”string” 
                var fullPolicyURLString = ConfigurationManager.AppSettings["Full_Policy"];

                // e.g. if app key value exists
                if (!string.IsNullOrEmpty(compactPolicyString))
                {
                    // A markup value for http-equiv is kept, but a configured Compact_Policy
                    // always replaces content, e.g. CP="token1 token2"; without it content stays
                    // empty.
                    MetaPrivacy.Attributes["content"] = "CP=\"" +
                                                        compactPolicyString + "\"";
                }

                // e.g. if app key value exists
                if (!string.IsNullOrEmpty(fullPolicyURLString))
                {
                    // Attributes.Add replaces an existing href value rather than adding a second
                    // one.
                    MetaPrivacy.Attributes.Add("href", fullPolicyURLString);
                }
            }
        }

        /// <summary>
        /// Gets the title for the page based on sitenode
        /// </summary>
        /// <returns>A string holding the title for the page</returns>
        private string GetPageTitle()
        {
            // e.g. Definition | Product Pack Definition Report | domain name
            // e.g. Definition | Product Packs | domain name

            var sitemapTitle = new StringBuilder(GetTitle());

            if (sitemapTitle.Length > 0)
            {
                // replace underscore characters with a dot

                sitemapTitle.Append(TitleConcatChars).Replace('_', '.');
            }

            // With no title the result is just DomainName, without a separator.
            return sitemapTitle.Append(DomainName).ToString();
        }

        /// <summary>
        /// Gets the title for the current page based on the sitenode
        /// </summary>
        /// <returns>A string holding the title</returns>
        private string GetTitle()
        {
            // Null when there is no current node or it has neither a pageTitle attribute nor a
            // title; the pageTitle attribute wins over Title.
            string returnValue = null;

            if (MainSiteMapPath != null && MainSiteMapPath.Provider != null &&
                MainSiteMapPath.Provider.CurrentNode != null)
            {
                // if page title is defined for the menu node in the Page.SiteMap
                if (!string.IsNullOrEmpty(MainSiteMapPath.Provider.CurrentNode[SitemapPageTitle]))
                {
                    returnValue = MainSiteMapPath.Provider.CurrentNode[SitemapPageTitle];
                }
                else if (!string.IsNullOrEmpty(MainSiteMapPath.Provider.CurrentNode.Title))
                {
                    returnValue = MainSiteMapPath.Provider.CurrentNode.Title;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the content title for the page
        /// </summary>
        private void SetContentTitle()
        {
            if (ContentTitleText != null)
            {
                // Uses the raw title, so underscores are not turned into dots as in the head
                // title.
                ContentTitleText.InnerHtml = GetTitle();
            }
        }

        /// <summary>
        /// Sets the year into the label
        /// </summary>
        private void SetFooter()
        {
            // Neither label is null-checked, so every master page deriving from this class must
            // supply both.
            CopyrightYearLabel.Text = DateTime.Now.Year.ToString();
            CopyrightCompanyLabel.Text = _organisationName;
        }

        /// <summary>
        /// Update the google analytics id
        /// </summary>
        private void UpdateGoogleAnalytics()
        {
            if (GoogleAnalytics != null) 
            {
                // A tracker id already set on the control wins over the GoogleAnalyticsId setting.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["GoogleAnalyticsId"]) && string.IsNullOrEmpty(GoogleAnalytics.TrackerId))
                {
                    GoogleAnalytics.TrackerId = ConfigurationManager.AppSettings["GoogleAnalyticsId"];
                }
            }
        }
        #endregion Private Methods
    }
}
