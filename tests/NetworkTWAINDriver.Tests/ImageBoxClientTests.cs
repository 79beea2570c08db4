/*
 * Drives ImageBoxClient over HTTP against a fresh DeviceStandIn for each fact, so a fact may
 * change its copied sample folder freely. The facts cover listing boxes and documents, deleting a
 * document and refusing a wrong password; one fact only installs the SSL certificate check and
 * calls it directly. DocList builds one-document requests sorted by name, so consecutive startNo
 * values page through a box one entry at a time.
 */
using System.IO;
using NetworkTWAINWebServerClient.WebService.ImageBoxTWAINService;
using Xunit;

namespace NetworkTWAINDriver.Tests
{
    // J19: ImageBoxClient against the device stand-in (sample folder: 1_Scans with two TIFFs,
    // 2_Private with password 1234, 3_Empty).
    public class ImageBoxClientTests
    {
        /// <summary>
        /// startNo counts from 1, as the two calls that use it show.
        /// </summary>
        static ReqDocList DocList(int boxid, string password, int startNo)
        {
            var req = new ReqDocList();
            req.boxid = boxid;
            req.password = password;
            req.sortKey = (int)TIB_SORT_KEY.TIB_SORT_DOCUMENT_NAME;
            req.sortOrder = true;
            req.startNo = startNo;
            req.reqNum = 1;
            return req;
        }

        [Fact]
        public void ListsBoxesAndDocumentsInBatches()
        {
            using (var device = new DeviceStandIn())
            {
                var client = new ImageBoxClient("127.0.0.1", device.Port, false);
                var info = new ClientInfo();
                // conMFP must report status 0 and Shift_JIS as the device's character set.
                ServerInfo server = client.conMFP(info);
                Assert.Equal(0, server.statusCode);
                Assert.Equal((int)TIB_CHARACTER_SET.TIB_CHARACTER_SJIS, server.charSetS);

                var boxReq = new ReqBoxList();
                boxReq.startNo = 1;
                boxReq.reqNum = 10;
                ImageBoxList boxes = client.getImageBoxList(info, boxReq);
                // Boxes come back in folder-number order, without the number prefix in the name;
                // boxattributes 1 marks only Private, the box with a password.
                Assert.Equal(new[] { "Scans", "Private", "Empty" }, System.Array.ConvertAll(boxes.results, b => b.boxname));
                Assert.Equal(new[] { 0, 1, 0 }, System.Array.ConvertAll(boxes.results, b => b.boxattributes));
                Assert.Equal(new[] { 2, 1, 0 }, System.Array.ConvertAll(boxes.results, b => b.docNum));

                // Sorted by name ascending, startNo 1 gives one-page.tif and startNo 2 gives
                // two-pages.tif, while totalNum still counts the whole box.
                DocumentList first = client.getDocumentList(info, DocList(1, null, 1));
                DocumentList second = client.getDocumentList(info, DocList(1, null, 2));
                Assert.Equal(2, first.totalNum);
                Assert.Equal("one-page.tif", Assert.Single(first.results).docname);
                Document doc = Assert.Single(second.results);
                Assert.Equal("two-pages.tif", doc.docname);
                Assert.Equal("TIFF", doc.doctypte);
                // size must equal the file's byte length, and uri must be an HTTP link under the
                // device's own port.
                Assert.Equal(new FileInfo(Path.Combine(device.Folder, "1_Scans", "two-pages.tif")).Length, doc.size);
                Assert.Equal("http://127.0.0.1:" + device.Port + "/1_Scans/two-pages.tif", doc.uri);
            }
        }

        [Fact]
        public void DeleteDocumentRemovesTheFile()
        {
            using (var device = new DeviceStandIn())
            {
                var del = new DeleteDoc();
                // Box 2 needs its password; private.pdf is copied under the new name so the sample
                // file itself stays.
                del.boxid = 2;
                del.password = "1234";
                // A non-ASCII name goes to the Shift_JIS device and comes back in the result.
                string path = Path.Combine(device.Folder, "2_Private", "見積書.pdf");
                File.Copy(Path.Combine(device.Folder, "2_Private", "private.pdf"), path);
                var docs = new DocParam();
                docs.docname = "見積書.pdf";
                del.docs = docs;
                DocumentResult result = new ImageBoxClient("127.0.0.1", device.Port, false).deleteDocument(new ClientInfo(), del);
                // Status 0 and the file being gone from the copied folder together show the delete
                // reached the device.
                Assert.Equal(0, result.statusCode);
                Assert.Equal("見積書.pdf", result.docs.docname);
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void SslClientRefusesACertificateThatFailsItsChecks()
        {
            try
            {
                // Building a client with SSL on installs a process-wide
                // ServerCertificateValidationCallback, which the fact then calls with null sender,
                // certificate and chain.
                new ImageBoxClient("127.0.0.1", 443, true, 5000);
                var check = System.Net.ServicePointManager.ServerCertificateValidationCallback;
                // A chain error must be refused, and no policy error must be accepted.
                Assert.False(check(null, null, null, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors));
                Assert.True(check(null, null, null, System.Net.Security.SslPolicyErrors.None));
            }
            finally
            {
                // Resetting the global callback keeps it from leaking into other tests.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var device = new DeviceStandIn())
            {
                // Password 4321 instead of 1234 must come back as TIB_STATUS_MISMATCH_PASSWORD in
                // statusCode rather than as an exception.
                DocumentList list = new ImageBoxClient("127.0.0.1", device.Port, false).getDocumentList(new ClientInfo(), DocList(2, "4321", 1));
                Assert.Equal((int)TIB_STATUS_CODE.TIB_STATUS_MISMATCH_PASSWORD, list.statusCode);
            }
        }
    }
}
