// Stand-in for the commercial TallComponents.PDF.Rasterizer (not served): only the members that
// 015's PDFLib_Wrapper calls. The PDF is read and rendered by Docnet.Core (PDFium).
using System.Collections.Generic;
using System.IO;
using Docnet.Core;
using Docnet.Core.Models;

namespace TallComponents.PDF.Rasterizer
{
    public class Document
    {
        public Document(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            var data = bytes.ToArray();
            var pages = new List<Page>();
            // scaling 1: page sizes in points (1/72 inch)
            using (var reader = DocLib.Instance.GetDocReader(data, new PageDimensions(1.0)))
            {
                for (int i = 0; i < reader.GetPageCount(); i++)
                    using (var page = reader.GetPageReader(i))
                        pages.Add(new Page(data, i, page.GetPageWidth(), page.GetPageHeight()));
            }
            Pages = pages;
        }

        public IList<Page> Pages { get; }
    }
}
