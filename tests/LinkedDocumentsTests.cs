/*
 * Checks that a host document reports only its loaded links, each with the transform it was placed
 * with, and that the full document list starts with the host, followed by its links.
 */
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using Xunit;

namespace BrinoNo.Tests
{
    public class LinkedDocumentsTests
    {
        [Fact]
        public void LoadedLinksAreListedWithTheirPlacement()
        {
            var host = new Document("Host");
            var linked = new Document("Structure");
            using (var t = new Transaction(host, "links"))
            {
                t.Start();
                host.AddElement(new RevitLinkInstance(linked, Transform.CreateTranslation(new XYZ(10, 0, 0))));
                // This link has neither a document nor a transform, so Assert.Single on the next
                // step passes only if unloaded links like this one are left out.
                host.AddElement(new RevitLinkInstance(null, null));
                t.Commit();
            }

            DocumentInfo info = Assert.Single(DocumentInfo.GetLinkedDocumentsInformation(host));
            Assert.Same(linked, info.Doc);
            Assert.True(info.IsLinked);
            // The link was placed by a translation of (10, 0, 0), so the linked origin maps to X =
            // 10 in the host; the comparison uses 9 decimal places.
            Assert.Equal(10, info.OfPointInMainDocument(XYZ.Zero).X, 9);
            Assert.Equal(new[] { host, linked }, DocumentUtils.GetAllDocuments(host));
        }
    }
}
