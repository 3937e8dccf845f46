/*
 * Accumulates presenter message text in a per-instance StringBuilder.
 */
using System.Text;

namespace FenviTec.Publisher.WebUI.Presenters
{
    public class PresenterBase
    {
        // Fields (PresenterBase)
        protected StringBuilder message;

        //----Constructor(PresenterBase)
        public PresenterBase()
        {
            message = new StringBuilder();
        }

        //----Properties(PresenterBase)
        public string Message
        {
            // Setting appends instead of replacing: assigning "a" then "b" reads back "ab".
            set { message.Append(value); }
            get { return message.ToString(); }
        }

    }
}
