/*
 * Runs ImportMboxFiles over two users' folders and loads each resulting database as XML. It checks
 * each document's subject, folder, recipient, MIME body and base64 attachment, and that the start
 * button reads Start afterwards.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace QuadeRio.Tests
{
    public class NotesImportTests
    {
        [Fact]
        public void Mode0_ImportsEachFirstLevelFolderIntoItsOwnDatabase()
        {
            using (var h = new FormHarness())
            {
                h.AddMessage("Alice/Inbox/a1.eml", "First message", true);
                h.AddMessage("Alice/Inbox/a2.eml", "Second message", false);
                h.AddMessage("Bob/Sent/b1.eml", "From Bob", false);

                h.RunWorker("ImportMboxFiles");

                // Item names and the database's name come from the program's hidden strings.
                XElement alice = XElement.Load(h.Output + "#252Alice#75Inbox#276");
                XElement bob = XElement.Load(h.Output + "#252Bob#75Sent#276");
                Assert.Equal(new[] { "First message", "Second message" }, alice.Elements("document").Select(d => Item(d, "#1450")));
                Assert.Equal("From Bob", Item(bob.Elements("document").Single(), "#1450"));

                XElement first = alice.Elements("document").First();
                Assert.Equal("Inbox", (string)first.Attribute("folder"));
                // The #1465 item holds the recipient's display name, Bob Jones, not the address.
                Assert.Equal("Bob Jones", Item(first, "#1465"));
                Assert.Contains(Mail.Body("First message"), first.Element("mime").Value);
                XElement attachment = first.Element("attachment");
                Assert.EndsWith(Mail.Attachment, (string)attachment.Attribute("name"));
                // Attachment content is stored as base64 and is decoded here before being compared
                // with the original text.
                Assert.Equal(Mail.AttachmentText, System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(attachment.Value)));
                Assert.Equal("Start", h.Get("startButton.Text"));
            }
        }

        /// <summary>
        /// Single fails when no item, or more than one item, has the given name.
        /// </summary>
        static string Item(XElement document, string name)
        {
            return document.Elements("item").Single(i => (string)i.Attribute("name") == name).Value;
        }
    }
}
