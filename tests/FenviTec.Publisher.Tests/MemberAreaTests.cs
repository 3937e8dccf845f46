/*
 * Tests the member area end to end over HTTP against the site that the shared SiteFixture runs,
 * and reads sent mails through the fixture. Most tests register a new person with a random
 * username, so they do not affect each other or the seeded member and admin. Registration and
 * contact need the captcha, which WithCaptcha reads from the same session's image using
 * CaptchaReader. CaptchaReader draws every allowed character in the same font, splits both the
 * references and the captcha into connected dark pieces, and names each captcha piece after the
 * reference it overlaps most.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static FenviTec.Publisher.Tests.Forms;

namespace FenviTec.Publisher.Tests
{
    /// <summary>
    /// The member area end to end, through its pages: register, profile, log in and out, passwords,
    /// contact, address, bank details, the captcha and the text image.
    /// </summary>
    [Collection("Site")]
    public class MemberAreaTests
    {
        /// <summary>
        /// Mixed case on purpose: logging in with it lowercased must fail, while a lowercased
        /// captcha is accepted.
        /// </summary>
        private const string Password = "Secret123";
        private const string WrongCaptcha = "wrong";   // has an o, which captchas never have
        /// <summary>
        /// Shared fixture that runs the site and keeps the mails it sends.
        /// </summary>
        private readonly SiteFixture _site;

        public MemberAreaTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void RegisterRefusesAWrongCaptchaThenStoresMailsAndLogsIn()
        {
            // "t" plus 10 hex digits from a new GUID gives a username that no other run or test
            // uses.
            string captcha, username = "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The captcha belongs to the session of the browser that loaded the page, so that same
            // browser has to post the form.
            Browser browser = WithCaptcha(_site.NewBrowser, "Register.aspx", out captcha);
            Dictionary<string, string> fields = RegistrationFields(username, WrongCaptcha);
            // A wrong captcha keeps the browser on the register page with an error.
            browser.Post(fields, "SubmitButton");
            Assert.Contains("The characters do not match the image.", browser.Html);
            Assert.EndsWith("/Register.aspx", browser.Url.AbsolutePath);

            // Only the captcha changes in the second post; lowercasing it shows the comparison
            // ignores case.
            fields["CaptchaField"] = captcha.ToLowerInvariant();
            browser.Post(fields, "SubmitButton");
            Assert.EndsWith("/Member/Profile.aspx", browser.Url.AbsolutePath);
            Assert.Contains("value=\"" + username + "\"", browser.Html);
            // Registration sends exactly one welcome mail to the person and exactly one notice to
            // the administrator that names the username.
            Assert.Contains("Subject: Welcome to fenvitec.test", Assert.Single(_site.Mails("To: " + username + "@example.test")));
            Assert.Contains("To: admin@fenvitec.test", Assert.Single(_site.Mails("Username: " + username)));
            // The lowercased password is refused, so passwords are compared with case.
            Assert.EndsWith("/Login.aspx", LogIn(username, Password.ToLowerInvariant()).Url.AbsolutePath);
        }

        [Fact]
        public void ProfileIsFilledWithoutTheRegistrationRowsAndSaves()
        {
            Browser browser;
            // Register leaves the new person logged in on the returned browser.
            Register(out browser);
            browser.Get("Member/Profile.aspx");
            // The profile is filled from the registration: title Dr and birth year 1985 are
            // preselected.
            Assert.Contains("<option selected=\"selected\" value=\"Dr\">", browser.Html);
            Assert.Contains("<option selected=\"selected\" value=\"1985\">", browser.Html);
            Assert.Contains("value=\"Lovelace\"", browser.Html);
            // Rows that only registration needs, the passwords, acceptance boxes and captcha, must
            // not be rendered; each client id ends in "_" plus the row name.
            foreach (string row in new[] { "PassRow", "ConfirmPassRow", "AcceptTandCRow", "AcceptPpRow", "CaptchaRow", "CaptchaImageRow" })
            {
                Assert.DoesNotContain("_" + row + "\"", browser.Html);
            }

            // An apostrophe must survive the save; it comes back HTML-encoded as &#39; in the
            // value attribute.
            browser.Post(Fields("SurnameField", "O'Neill", "DobDayField", "11"), "SubmitButton");
            Assert.Contains("Your details are saved.", browser.Html);
            browser.Get("Member/Profile.aspx");
            Assert.Contains("value=\"O&#39;Neill\"", browser.Html);
            Assert.Contains("<option selected=\"selected\" value=\"11\">", browser.Html);

            // Submitting again without changes must keep the surname exactly as it was.
            browser.Post(Fields(), "SubmitButton");
            Assert.Contains("Your details are saved.", browser.Html);
            browser.Get("Member/Profile.aspx");
            Assert.Contains("value=\"O&#39;Neill\"", browser.Html);
        }

        [Fact]
        public void ProfileRefusesAUsernameThatAnotherPersonHas()
        {
            Browser browser;
            string username = Register(out browser);
            // Taking the seeded "member" username is refused, and the surname sent in the same
            // post is not saved either.
            browser.Post(Fields("UsernameField", "member", "SurnameField", "Taken"), "SubmitButton");
            Assert.Contains("The username is already taken.", browser.Html);
            browser.Get("Member/Profile.aspx");
            Assert.Contains("value=\"" + username + "\"", browser.Html);
            Assert.Contains("value=\"Lovelace\"", browser.Html);
        }

        [Fact]
        public void LogInRefusesAWrongPasswordAndRemembersTheUsername()
        {
            Browser browser = LogIn("member", "not-the-password");
            Assert.EndsWith("/Login.aspx", browser.Url.AbsolutePath);
            Assert.Contains("The username or password is wrong.", browser.Html);

            // With remember-me on, a rememberMe cookie is set; only its name and value are copied
            // into a fresh browser.
            browser = LogIn("member", "memberpass", true);
            Assert.EndsWith("/Default.aspx", browser.Url.AbsolutePath);
            Cookie remembered = browser.Cookies.GetCookies(new Uri(_site.BaseUrl))["rememberMe"];
            Browser later = _site.NewBrowser();
            later.Cookies.Add(new Uri(_site.BaseUrl), new Cookie(remembered.Name, remembered.Value));
            later.Get("Login.aspx");
            // The login page of the fresh browser shows the remembered username and a ticked
            // remember-me box.
            Assert.Matches("value=\"member\"[^>]*UsernameField", later.Html);
            Assert.Matches("RememberMeField\"[^>]*checked", later.Html);
        }

        [Fact]
        public void LogOutEndsTheSession()
        {
            Browser browser = LogIn("member", "memberpass");
            browser.Get("Member/Logout.aspx");
            // The logout page ends the session only when its form is posted.
            browser.Post(Fields(), "SubmitButton");
            Assert.EndsWith("/Default.aspx", browser.Url.AbsolutePath);
            // After logout a member page sends the browser to the login page.
            browser.Get("Member/Profile.aspx");
            Assert.EndsWith("/Login.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void ChangePasswordChecksTheOldOneAndTheRepetition()
        {
            Browser browser;
            string username = Register(out browser);
            // NextUrl is escaped so that its own "?" and "&" stay part of the value; after success
            // the browser ends on exactly that path and query.
            browser.Get("Member/ChangePassword.aspx?NextUrl=" + Uri.EscapeDataString("/ProductList.aspx?a=1&b=2"));
            // Checked in this order: a wrong old password first, then mismatched new passwords,
            // then a valid change.
            browser.Post(Fields("OldPasswordField", "not-the-password", "PasswordField", "newpass1", "ConfirmPassField", "newpass1"), "SubmitButton");
            Assert.Contains("The old password does not match.", browser.Html);
            browser.Post(Fields("OldPasswordField", Password, "PasswordField", "newpass1", "ConfirmPassField", "newpass2"), "SubmitButton");
            Assert.Contains("New passwords do not match.", browser.Html);
            browser.Post(Fields("OldPasswordField", Password, "PasswordField", "NewPass1", "ConfirmPassField", "NewPass1"), "SubmitButton");
            Assert.Equal("/ProductList.aspx?a=1&b=2", browser.Url.PathAndQuery);

            Assert.EndsWith("/Default.aspx", LogIn(username, "NewPass1").Url.AbsolutePath);
        }

        [Fact]
        public void NewPasswordIsMailedAndLetsThePersonIn()
        {
            string messages = Path.Combine(_site.Root, "App_Data", "UserMessages.xml");
            // Adds a message to the site's own UserMessages.xml so the new-password mail carries
            // the password; this changes the shared site data for every later test.
            File.WriteAllText(messages, File.ReadAllText(messages).Replace("</UserMessages>",
                "<UserMessage><ID>10</ID><Key>NewPasswordEmailText</Key><Message>Your new password is: {Password}</Message></UserMessage></UserMessages>"));
            Browser browser = _site.NewBrowser();
            browser.Get("NewPassword.aspx");
            // A username no account has is refused.
            browser.Post(Fields("UsernameField", "nobody-" + Guid.NewGuid().ToString("N")), "SubmitButton");
            Assert.Contains("No account was found", browser.Html);

            Browser registered;
            string username = Register(out registered);
            // An account can also be found by its email address.
            browser.Post(Fields("UsernameField", username + "@example.test"), "SubmitButton");
            Assert.Contains("A new password is on its way", browser.Html);
            // The page redirects to the login page after five seconds through a REFRESH header.
            Assert.Equal("5;URL=Login.aspx", browser.Response.Headers.GetValues("REFRESH").Single());

            string mail = _site.Mails("To: " + username + "@example.test").Single(m => m.Contains("Subject: Your new password"));
            // \w+ takes the password that follows the message text.
            string password = Regex.Match(mail, "Your new password is: (\\w+)").Groups[1].Value;
            Assert.EndsWith("/Default.aspx", LogIn(username, password).Url.AbsolutePath);
            // The old password no longer works once the new one is sent.
            Assert.EndsWith("/Login.aspx", LogIn(username, Password).Url.AbsolutePath);
        }

        [Fact]
        public void ContactIsFilledForAMemberAndMailsTheAdministrator()
        {
            string captcha, subject = "Spare parts " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The factory logs in first, so the captcha session is the member's and the form is
            // filled from the member's details.
            Browser browser = WithCaptcha(() => LogIn("member", "memberpass"), "Contact.aspx", out captcha);
            Assert.Contains("value=\"Harriet\"", browser.Html);
            Assert.Contains("value=\"member@fenvitec.test\"", browser.Html);

            browser.Post(Fields("SubjectField", subject, "MessageField", "Please send a price list.", "CaptchaField", WrongCaptcha), "SubmitButton");
            Assert.Contains("The characters do not match the image.", browser.Html);
            browser.Post(Fields("SubjectField", subject, "MessageField", "Please send a price list.", "CaptchaField", captcha), "SubmitButton");
            Assert.Contains("Thank you: your message is sent.", browser.Html);
            string mail = Assert.Single(_site.Mails("Subject: " + subject));
            Assert.Contains("To: admin@fenvitec.test", mail);
            Assert.Contains("Please send a price list.", mail);
        }

        [Fact]
        public void AddressAndBankDetailsAreSaved()
        {
            Browser browser;
            Register(out browser);
            browser.Get("Member/Address.aspx");
            // "LS1" alone is not accepted as a full postcode; "LS1 4AB" is accepted after only
            // that field changes.
            Dictionary<string, string> address = Fields("Address1Field", "1 High Street", "CityField", "Leeds", "PostalCodeField", "LS1", "TelNoField", "0113 496 0000");
            browser.Post(address, "SubmitButton");
            Assert.Contains("Please enter a valid UK postcode", browser.Html);
            address["PostalCodeField"] = "LS1 4AB";
            browser.Post(address, "SubmitButton");
            Assert.Contains("Your address is saved.", browser.Html);
            browser.Get("Member/Address.aspx");
            Assert.Contains("value=\"LS1 4AB\"", browser.Html);

            browser.Get("Member/BankDetails.aspx");
            browser.Post(Fields("BankNameField", "Northern Bank", "SortCodeField", "12-34-56", "AccountNoField", "12345678"), "SubmitButton");
            Assert.Contains("Your bank details are saved", browser.Html);
            browser.Get("Member/BankDetails.aspx");
            Assert.Contains("value=\"Northern Bank\"", browser.Html);
            Assert.Contains("value=\"12345678\"", browser.Html);
        }

        [Fact]
        public void CaptchaImageIsAJpegAndItsSoundAWav()
        {
            Browser browser = _site.NewBrowser();
            browser.Get("Register.aspx");
            // Takes the sound link that wraps the captcha image.
            string link = Regex.Match(browser.Html, "<a href=\"(/Common/Sound/\\w+\\.wav)\"><img src=\"CaptchaImage\\.aspx\\?").Groups[1].Value;

            // A WAV file starts with "RIFF" at byte 0 and "WAVE" at byte 8; Wav joins those two
            // tags.
            Assert.Equal("RIFFWAVE", Wav(Bytes(browser, link, "audio/wav")));
            Assert.Equal("RIFFWAVE", Wav(Bytes(browser, "CaptchaSound.aspx", "audio/wav")));
            // FF D8 FF is the start of a JPEG file.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, Bytes(browser, "CaptchaImage.aspx", "image/jpeg").Take(3));
        }

        [Fact]
        public void ImageCreateDrawsAGifOrAJpegAndNamesOtherTypes()
        {
            Browser browser = _site.NewBrowser();
            // Images are GIF unless type=jpeg; a GIF file starts with "GIF8".
            Assert.Equal("GIF8", Encoding.ASCII.GetString(Bytes(browser, "ImageCreate.aspx?text=Hello", "image/gif"), 0, 4));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, Bytes(browser, "ImageCreate.aspx?text=Hello&type=jpeg", "image/jpeg").Take(3));
            // An unsupported type is named back HTML-encoded, so "bmp & png" shows as "bmp &amp;
            // png".
            Assert.Contains("Type bmp &amp; png not supported.", browser.Get("ImageCreate.aspx?text=Hello&type=bmp%20%26%20png"));
        }

        [Fact]
        public void AnAdministratorReachesTheBackOffice()
        {
            Browser browser = LogIn("admin", "adminpass");
            browser.Get("Admin/Default.aspx");
            Assert.EndsWith("/Admin/Default.aspx", browser.Url.AbsolutePath);
        }

        private static Dictionary<string, string> RegistrationFields(string username, string captcha)
        {
            // Every field registration needs; the email is the username at example.test, which
            // lets tests find the person's mails by address.
            return Fields("TitleField", "Dr", "NameField", "Ada", "SurnameField", "Lovelace", "EmailField", username + "@example.test",
                          "MobileNoField", "07700 900555", "DobDayField", "10", "DobMonthField", "12", "DobYearField", "1985",
                          "UsernameField", username, "PassField", Password, "ConfirmPassField", Password,
                          "AcceptTandCField", "on", "AcceptPpField", "on", "CaptchaField", captcha);
        }

        private static string Wav(byte[] sound)
        {
            // Bytes 0 to 3 and 8 to 11 of the header; a valid file gives "RIFFWAVE".
            return Encoding.ASCII.GetString(sound, 0, 4) + Encoding.ASCII.GetString(sound, 8, 4);
        }

        /// <summary>Registers a new person, who is then logged in on the browser; returns the username.</summary>
        private string Register(out Browser browser)
        {
            // Same unique username scheme as the registration test.
            string captcha, username = "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
            browser = WithCaptcha(_site.NewBrowser, "Register.aspx", out captcha);
            browser.Post(RegistrationFields(username, captcha), "SubmitButton");
            // A successful registration lands on the profile page; anything else fails here before
            // the caller goes on.
            Assert.EndsWith("/Member/Profile.aspx", browser.Url.AbsolutePath);
            return username;
        }

        private Browser LogIn(string username, string password, bool rememberMe = false)
        {
            // A new browser each time, so every login starts with no session or cookies.
            Browser browser = _site.NewBrowser();
            browser.Get("Login.aspx");
            Dictionary<string, string> fields = Fields("UsernameField", username, "PasswordField", password);
            if (rememberMe)
            {
                // "on" is the value a browser posts for a ticked checkbox.
                fields["RememberMeField"] = "on";
            }

            browser.Post(fields, "SubmitButton");
            return browser;
        }

        /// <summary>
        /// Opens the page in a new session (of a new browser) and reads its captcha from the captcha image;
        /// takes another session when the reader is unsure.
        /// </summary>
        private Browser WithCaptcha(Func<Browser> newBrowser, string page, out string captcha)
        {
            // Tries up to ten new sessions, each with its own captcha, until one can be read.
            for (int attempt = 1; ; attempt++)
            {
                Browser browser = newBrowser();
                browser.Get(page);
                // The HttpClient shares the browser's cookie container, so the image request
                // belongs to the session that loaded the page.
                using (var client = new HttpClient(new HttpClientHandler { CookieContainer = browser.Cookies }) { BaseAddress = new Uri(_site.BaseUrl) })
                {
                    // Fetching with CaptchaReader.Query draws the captcha at the size the
                    // reference letters are drawn at.
                    captcha = CaptchaReader.Read(client.GetByteArrayAsync(CaptchaReader.Query).Result);
                }

                // On the tenth attempt the loop stops even without a result, and the assertion
                // then fails the test.
                if (captcha != null || attempt == 10)
                {
                    Assert.NotNull(captcha);
                    return browser;
                }
            }
        }

        private static byte[] Bytes(Browser browser, string url, string contentType)
        {
            browser.Get(url);
            // Checks the content type before returning the raw bytes of the response body.
            Assert.Equal(contentType, browser.Response.Content.Headers.ContentType.MediaType);
            return browser.Response.Content.ReadAsByteArrayAsync().Result;
        }
    }

    /// <summary>
    /// Reads a captcha as a person does, from the picture the captcha page draws: black bold sans-serif
    /// letters (the font of FenviTec.Common's Captcha) on white, crossed by lighter noise lines.
    /// Returns null when unsure (touching letters, a ligature): the caller then asks a new session for another captcha.
    /// </summary>
    internal static class CaptchaReader
    {
        /// <summary>
        /// Width, height and the 0.6 relative font size match Width, Height and the font size of
        /// Draw.
        /// </summary>
        public const string Query = "CaptchaImage.aspx?width=800&height=140&relativefontsize=0.6";
        /// <summary>
        /// A captcha is read only when it splits into exactly Length letters.
        /// </summary>
        private const int Width = 800, Height = 140, Length = 8;
        /// <summary>
        /// The only characters a captcha can be read as; each one is drawn once as a reference
        /// letter.
        /// </summary>
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
        /// <summary>
        /// Reference letters, built on the first Read and then kept for all later calls.
        /// </summary>
        private static Dictionary<char, HashSet<Point>> _letters;

        public static string Read(byte[] jpeg)
        {
            if (_letters == null)
            {
                // Each character drawn alone must give exactly one letter piece, with its dot
                // already joined to it.
                _letters = Characters.ToDictionary(c => c, c => Glyphs(Draw(c.ToString())).Single());
            }

            List<HashSet<Point>> glyphs;
            // Glyphs disposes the bitmap itself.
            using (var image = new Bitmap(new MemoryStream(jpeg)))
            {
                glyphs = Glyphs(image);
            }

            // Each captcha letter takes the reference with the highest Likeness.
            var read = glyphs.Select(g => _letters.Select(l => new { l.Key, Score = Likeness(g, l.Value) }).OrderByDescending(l => l.Score).First()).ToList();
            // The result is kept only when there are exactly eight letters and each best match
            // scores above 0.65; otherwise it is null.
            return glyphs.Count == Length && read.All(l => l.Score > 0.65) ? string.Concat(read.Select(l => l.Key)) : null;
        }

        /// <summary>
        /// Draws text black on white at the captcha size, left-aligned and centred vertically, so
        /// each reference starts at the same height as the captcha letters.
        /// </summary>
        private static Bitmap Draw(string text)
        {
            var bitmap = new Bitmap(Width, Height);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, Height * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center })
            {
                // Anti-aliasing gives soft edges like the captcha's; the dark threshold in Glyphs
                // keeps only the core.
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.Black, new RectangleF(0, 0, Width, Height), format);
            }

            return bitmap;
        }

        // The letters: dark pixels (the noise lines are lighter) in 8-connected pieces; a small piece above a letter is its dot.
        private static List<HashSet<Point>> Glyphs(Bitmap bitmap)
        {
            int width = bitmap.Width, height = bitmap.Height;
            var pixels = new int[width * height];
            // Glyphs takes ownership of the bitmap and disposes it once its pixels are copied.
            using (bitmap)
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // One Copy is enough because 32-bit rows need no padding, so the stride equals
                // width times 4.
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);
            }

            // In a 32bpp ARGB value the low three bytes are blue, green and red; dark means they
            // add up to less than 45, and any point outside the image is not dark.
            Func<int, int, bool> dark = (x, y) => x >= 0 && y >= 0 && x < width && y < height && (pixels[y * width + x] & 0xFF) + (pixels[y * width + x] >> 8 & 0xFF) + (pixels[y * width + x] >> 16 & 0xFF) < 45;
            var seen = new HashSet<Point>();
            var pieces = new List<HashSet<Point>>();
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // seen.Add both marks the pixel and reports whether it was new, so every dark
                    // pixel starts or joins exactly one piece.
                    if (!dark(x, y) || !seen.Add(new Point(x, y)))
                    {
                        continue;
                    }

                    var piece = new HashSet<Point>();
                    // Fills the piece with an explicit stack, so a large letter cannot overflow
                    // the call stack.
                    var stack = new Stack<Point>(new[] { new Point(x, y) });
                    while (stack.Count > 0)
                    {
                        Point p = stack.Pop();
                        piece.Add(p);
                        // The nine offsets include the pixel itself, which seen already holds; the
                        // other eight make pieces 8-connected.
                        foreach (var n in from dx in new[] { -1, 0, 1 } from dy in new[] { -1, 0, 1 } select new Point(p.X + dx, p.Y + dy))
                        {
                            if (dark(n.X, n.Y) && seen.Add(n))
                            {
                                stack.Push(n);
                            }
                        }
                    }

                    pieces.Add(piece);
                }
            }

            // Pieces of 350 pixels or more are letters, ordered left to right by their leftmost
            // column.
            List<HashSet<Point>> letters = pieces.Where(p => p.Count >= 350).OrderBy(p => p.Min(q => q.X)).ToList();
            // Pieces of 21 to 349 pixels are dots; anything smaller is dropped as noise.
            foreach (HashSet<Point> dot in pieces.Where(p => p.Count < 350 && p.Count > 20))
            {
                double x = dot.Average(p => p.X);
                // A dot joins the first letter whose columns cover the dot's mean x and whose top
                // lies below the dot's lowest pixel.
                HashSet<Point> letter = letters.FirstOrDefault(l => l.Min(p => p.X) <= x && x <= l.Max(p => p.X) && dot.Max(p => p.Y) < l.Min(p => p.Y));
                if (letter != null)
                {
                    letter.UnionWith(dot);
                }
            }

            return letters;
        }

        // Intersection over union of two letters put at the same left edge (the lines of text share their height), best of +-1 pixel.
        private static double Likeness(HashSet<Point> a, HashSet<Point> b)
        {
            int ax = a.Min(p => p.X), bx = b.Min(p => p.X);
            // b is moved so its left edge meets a's, then nine one-pixel offsets are tried; for
            // sizes 400 and 420 with 380 pixels in common the score is 380 / 440, about 0.86.
            return (from dx in new[] { -1, 0, 1 }
                    from dy in new[] { -1, 0, 1 }
                    let common = b.Count(p => a.Contains(new Point(p.X - bx + ax + dx, p.Y + dy)))
                    select common / (double)(a.Count + b.Count - common)).Max();
        }
    }
}
