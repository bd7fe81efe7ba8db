using System;
using System.Collections.Generic;

namespace MInfraIS2Agents.Http
{
    // HtmlPage with properties Title, Head, Body, Scripts, MetaTags is used to store the results of the analysis
    public sealed class HtmlPage
    {
        private string title;
        private string head;
        private string body;
        private List<string> scripts;
        private List<string> metaTags;

        public HtmlPage() { }

        // the title as text
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        // head including scripts, etc...
        public string Head
        {
            get { return head; }
            set { head = value; }
        }

        // body with all included mark-ups
        public string Body
        {
            get { return body; }
            set { body = value; }
        }

        // list of all script code blocks in <script ...></script> tags
        public List<string> Scripts
        {
            get { return scripts; }
            set { scripts = value; }
        }

        // list of all meta content that was found in <meta http-equiv name> tags
        public List<string> MetaTags
        {
            get { return metaTags; }
            set { metaTags = value; }
        }

    }

    // HtmlContentAnalyzer is simple html parser (no special libraries to minimize resources)
    public sealed class HtmlContentAnalyzer
    {
        public HtmlContentAnalyzer() { }

        /// <summary>
        /// Content must not be null: the IndexOf calls would throw, and only
        /// ObjectDisposedException is caught. Properties with no match stay null, and the lists
        /// exist only once something is found.
        /// </summary>
        public static HtmlPage Parse(string Content)
        {
            HtmlPage page = null;

            try
            {
                page = new HtmlPage();

                // find page title -----------------------------------------------
                string res = extract(Content, 0, "<TITLE");
                if (!string.IsNullOrEmpty(res)) page.Title = res;

                // find meta strings ---------------------------------------------
                int metaPos = Content.IndexOf("<META http-equiv=", 0, StringComparison.OrdinalIgnoreCase);
                while (-1 != metaPos)
                {
                    // the tag's text from the attribute value up to its '>'
                    res = extract(Content, metaPos, "<META http-equiv=", ">");
                    if (!string.IsNullOrEmpty(res))
                    {
                        if (page.MetaTags == null) page.MetaTags = new List<string>();
                        if (page.MetaTags != null) page.MetaTags.Add(res);
                    }
                    metaPos = Content.IndexOf("<META http-equiv=", metaPos + 1, StringComparison.OrdinalIgnoreCase);
                }

                // find script strings -------------------------------------------
                int currPos = 0;
                res = extract(Content, 0, "<script", out currPos);
                // currPos moves past each closing tag, so each search starts after the last block.
                // The loop stops at the first empty result, which also covers an empty script
                // body.
                while (!string.IsNullOrEmpty(res))
                {
                    if (page.Scripts == null) page.Scripts = new List<string>();
                    if (page.Scripts != null) page.Scripts.Add(res);
                    res = extract(Content, currPos, "<script", out currPos);
                }

                // find body tag -------------------------------------------------
                res = extract(Content, 0, "<body");
                if (!string.IsNullOrEmpty(res)) page.Body = res;

                // find head tag -------------------------------------------------
                res = extract(Content, 0, "<head");
                if (!string.IsNullOrEmpty(res)) page.Head = res;

            }
            catch (ObjectDisposedException)
            {
            }
            return page;
        }

        // helper methode extract
        internal static string extract(string cnt, int start, string first, string end)
        {
            string content = string.Empty;

            string tag_start = first;
            int spos = cnt.IndexOf(tag_start, start, StringComparison.OrdinalIgnoreCase);
            if (-1 != spos)
            {
                spos = spos + tag_start.Length;

                string tag_end = end;
                int epos = cnt.IndexOf(tag_end, spos, StringComparison.OrdinalIgnoreCase);
                if (-1 != epos)
                {
                    content = cnt.Substring(spos, epos - spos);
                }
            }

            return content;
        }

        // helper methods extract
        internal static string extract(string cnt, int start, string first)
        {
            int pos = 0;
            return extract(cnt, start, first, out pos);
        }

        /// <summary>
        /// Takes the earlier of "first&gt;" and "first " (a tag with attributes). Attribute text stays in the
        /// result: "&lt;body class=x&gt;hi&lt;/body&gt;" gives "class=x&gt;hi". pos ends just after
        /// the closing tag, e.g. 15 for "&lt;head&gt;ab&lt;/head&gt;". Otherwise pos stays at
        /// start.
        /// </summary>
        internal static string extract(string cnt, int start, string first, out int pos)
        {
            string content = string.Empty;
            pos = start;

            string tag_start = string.Format("{0}>", first);
            int spos = cnt.IndexOf(tag_start, start, StringComparison.OrdinalIgnoreCase);
            int apos = cnt.IndexOf(string.Format("{0} ", first), start, StringComparison.OrdinalIgnoreCase);
            if (-1 != spos && (-1 == apos || spos < apos))
            {
                spos = spos + tag_start.Length;

                string tag_end = string.Format("</{0}>", first.TrimStart('<'));
                int epos = cnt.IndexOf(tag_end, spos, StringComparison.OrdinalIgnoreCase);
                if (-1 != epos)
                {
                    content = cnt.Substring(spos, epos - spos);
                    pos = epos + tag_end.Length;

                    string htmlTxt2 = content.Trim();
                }
            }
            else
            {
                tag_start = string.Format("{0} ", first); // still contains attributes
                spos = cnt.IndexOf(tag_start, start, StringComparison.OrdinalIgnoreCase);
                if (-1 != spos)
                {
                    spos = spos + tag_start.Length;

                    int epos = cnt.IndexOf(">", spos, StringComparison.OrdinalIgnoreCase);
                    int epos2 = cnt.IndexOf("/>", spos, StringComparison.OrdinalIgnoreCase);

                    // A self-closing tag is taken when the first '>' after the name belongs to
                    // "/>". The content then ends with '/': "<meta a=1/>" with first "<meta" gives
                    // "a=1/", and pos lands just past the '>'.
                    if (-1 != epos2 && epos2 < epos)
                    {
                        content = cnt.Substring(spos, epos - spos);
                        pos = epos + 1;
                        string htmlTxt = content.Trim();
                    }
                    else
                    {
                        string tag_end = string.Format("</{0}>", first.TrimStart('<'));
                        epos = cnt.IndexOf(tag_end, spos, StringComparison.OrdinalIgnoreCase);

                        if (-1 != epos)
                        {
                            content = cnt.Substring(spos, epos - spos);
                            pos = epos + tag_end.Length;

                            string htmlTxt2 = content.Trim();
                        }
                    }
                }
            }

            return content;

        }


    }
}
