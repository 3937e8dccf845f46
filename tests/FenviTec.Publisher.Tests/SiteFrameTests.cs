/*
 * Checks the shared page frame against the running site: title, footer year, stylesheet and script
 * links, meta tags, analytics call, menu highlight, breadcrumbs, and the login redirect for the
 * back office. Every test uses the one SiteFixture of the "Site" collection and makes fresh
 * browsers, so no session carries over between tests.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace FenviTec.Publisher.Tests
{
    [Collection("Site")]
    public class SiteFrameTests
    {
        private readonly SiteFixture _site;

        public SiteFrameTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void HomePageHasTheFrame()
        {
            // Writes the script files into the served copy only, so the page's script reference
            // can be checked without changing the tracked files.
            Directory.CreateDirectory(Path.Combine(_site.Root, "Common", "Javascript", "menu"));
            File.WriteAllText(Path.Combine(_site.Root, "Common", "Javascript", "menu", "site.js"), "var site;");
            File.WriteAllText(Path.Combine(_site.Root, "Common", "Javascript", "site.js"), "var site;");
            string html = _site.NewBrowser().Get("Default.aspx");

            Assert.Contains("Home | fenvitec.test", html);
            // The year is taken from the local clock, as the footer's year span is expected to be.
            Assert.Contains(">" + DateTime.Now.Year + "</span>", html);
            Assert.Contains(">FenviTec</span>", html);
            Assert.Contains("href=\"Common/Style/site.css\"", html);
            Assert.Contains("src=\"Common/Javascript/menu/site.js\"", html);
            Assert.Contains("http-equiv=\"P3P\" content=\"CP=&quot;NOI DSP", html);
            Assert.Contains("name=\"keywords\" content=\"vending", html);
            Assert.Contains("gtag('config', 'G-FENVITEC')", html);
            // On the register page the login menu entry is the highlighted one.
            Assert.Contains("<li class=\"menuHighlighted\"><a href=\"/Login.aspx\">", _site.NewBrowser().Get("Register.aspx"));

            Browser browser = _site.NewBrowser();
            browser.Get("Login.aspx");
            // Logs in through a raw postback on the submit button rather than a button click; the
            // browser should still land on the home page.
            browser.PostBack("SubmitButton", "", Forms.Fields("UsernameField", "member", "PasswordField", "memberpass"));
            Assert.EndsWith("/Default.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void BreadcrumbLeavesHomeOutOnTheLandingPagesSection()
        {
            // Takes the breadcrumb markup between the skip link's image and the next anchor with
            // an id.
            string crumbs = Regex.Match(_site.NewBrowser().Get("PriceList.aspx"), "_SkipLink\"><img[^>]*></a>(.*?)<a id=").Groups[1].Value;
            Assert.Equal("<span><a href=\"/ProductList.aspx\">Products</a></span><span> &gt; </span><span>Price list</span>", crumbs);

            crumbs = Regex.Match(_site.NewBrowser().Get("Register.aspx"), "_SkipLink\"><img[^>]*></a>(.*?)<a id=").Groups[1].Value;
            // Outside the products section the trail starts with Home.
            Assert.StartsWith("<span><a href=\"/Default.aspx\">Home</a></span>", crumbs);
        }

        [Fact]
        public void BackOfficeNeedsAnAdministrator()
        {
            Browser browser = _site.NewBrowser();
            browser.Get("Admin/Default.aspx");
            Assert.EndsWith("/Login.aspx", browser.Url.AbsolutePath);

            browser.Get("Login.aspx");
            // A logged-in member without the administrator role is still sent back to the login
            // page.
            browser.Post(new System.Collections.Generic.Dictionary<string, string> { { "UsernameField", "member" }, { "PasswordField", "memberpass" } }, "SubmitButton");
            browser.Get("Admin/Default.aspx");
            Assert.EndsWith("/Login.aspx", browser.Url.AbsolutePath);
        }
    }
}
