// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word), which no
// registry here serves. It is no Word: it keeps one document's text in memory and holds only
// what Window2.swZT_Click_sub and Window2.CHSToCHT call. The Simplified to Traditional Chinese
// conversion hands on to Microsoft.VisualBasic.Strings.StrConv.
using Microsoft.VisualBasic;

namespace Microsoft.Office.Interop.Word
{
    public enum WdTCSCConverterDirection
    {
        wdTCSCConverterDirectionSCTC
    }

    public interface _Application
    {
        Documents Documents { get; }
        Selection Selection { get; }
        Document ActiveDocument { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }
        public Document ActiveDocument { get; internal set; }
        public Selection Selection
        {
            get { return ActiveDocument.Selection; }
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            ActiveDocument = null;
        }
    }

    public class Documents
    {
        private readonly Application application;

        internal Documents(Application application)
        {
            this.application = application;
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, object Visible)
        {
            application.ActiveDocument = new Document();
            return application.ActiveDocument;
        }
    }

    public class Document
    {
        internal string Text = "";
        internal readonly Selection Selection;

        internal Document()
        {
            Selection = new Selection(this);
        }

        public void Select()
        {
            Selection.Start = 0;
            Selection.End = Text.Length;
        }
    }

    public class Selection
    {
        private readonly Document document;
        internal int Start;
        internal int End;

        internal Selection(Document document)
        {
            this.document = document;
        }

        public string Text
        {
            get { return document.Text.Substring(Start, End - Start); }
        }

        public Range Range
        {
            get { return new Range(document); }
        }

        /// <summary>
        /// Replaces the selected text, or inserts at the insertion point when nothing is selected,
        /// and leaves the insertion point after the typed text.
        /// </summary>
        public void TypeText(string Text)
        {
            document.Text = document.Text.Substring(0, Start) + Text + document.Text.Substring(End);
            Start = End = Start + Text.Length;
        }
    }

    public class Range
    {
        private readonly Document document;

        internal Range(Document document)
        {
            this.document = document;
        }

        public void TCSCConverter(WdTCSCConverterDirection WdTCSCConverterDirection, bool CommonTerms, bool UseVariants)
        {
            document.Text = Strings.StrConv(document.Text, VbStrConv.TraditionalChinese, 2052);
        }
    }
}
