using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI
{
    public interface IMasterBase
    {
        HtmlGenericControl ContentTitleImage { get; set; }
        HtmlGenericControl ContentTitleText { get; set; }
        
        Label CopyrightCompanyLabel { get; set; }
        Label CopyrightYearLabel { get; set; }

        HyperLink HeaderLink { get; set; }

        /// <summary>
        /// Each site map source is a separate member, so main, sub and path navigation can each get
        /// its own source.
        /// </summary>
        SiteMapDataSource MainSiteMapDataSource { get; set; }
        SiteMapDataSource MainSubSiteMapDataSource { get; set; }
        SiteMapDataSource PathSiteMapDataSource { get; set; }

        SiteMapPath MainSiteMapPath { get; set; }

        ContentPlaceHolder MetaDescriptionPlaceHolder { get; set; }
        ContentPlaceHolder MetaKeywordsPlaceHolder { get; set; }
        ContentPlaceHolder MetaPrivacyPlaceHolder { get; set;  }
    }
}
