/*
 * A frmMainControl is set up in demo mode, with a fresh temporary Root holding src and out
 * folders. Its private fields and properties are read, written and invoked by reflection through
 * Get, Set and Call. AddMessage writes an .eml made by Mail and adds its backslash path to
 * srcMboxFiles, the list the conversions read. RunWorker calls a worker method on a new thread and
 * presses Return with xdotool until the thread ends, so message boxes do not stall it. The
 * assembly attribute makes the tests run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using QuadeRio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadeRio.Tests
{
    /// <summary>
    /// A frmMainControl as its start fills it, with its private members reached by reflection, and
    /// a folder of messages to convert.
    /// </summary>
    public sealed class FormHarness : IDisposable
    {
        public readonly frmMainControl Form = new frmMainControl();
        /// <summary>
        /// A Guid in the folder name gives each harness its own Root.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "quaderio-" + Guid.NewGuid().ToString("N"));
        public string Source => Path.Combine(Root, "src");
        public string Output => Path.Combine(Root, "out");

        public FormHarness()
        {
            Directory.CreateDirectory(Output);
            // Demo mode is on for every test. RunTests checks that a demo run converts at most 25
            // files.
            Form.blDemo = true;
            Form.strSourceDirectory = Win(Source);
            Set("outputPathBox.Text", Win(Output));
        }

        /// <summary>A path in the form that the program hands over: '\' between its parts.</summary>
        public static string Win(string path) => path.Replace('/', '\\');

        /// <summary>
        /// Walks a dotted path one member at a time, looking for a field first and then a property.
        /// For "outputPathBox.Text" it reads the outputPathBox field and then its Text property. An
        /// unknown name gives a null member, and the call on it throws.
        /// </summary>
        public object Get(string name)
        {
            object target = Form;
            foreach (string part in name.Split('.'))
                target = Member(target, part, (m, t) => m is FieldInfo f ? f.GetValue(t) : ((PropertyInfo)m).GetValue(t));
            return target;
        }

        public void Set(string name, object value)
        {
            // Everything before the last dot is read with Get, and the last member is set on that
            // object. With no dot, dot is -1, so Substring(dot + 1) is the whole name and the
            // member is set on the form.
            int dot = name.LastIndexOf('.');
            object target = dot < 0 ? Form : Get(name.Substring(0, dot));
            Member(target, name.Substring(dot + 1), (m, t) =>
            {
                if (m is FieldInfo f) f.SetValue(t, value); else ((PropertyInfo)m).SetValue(t, value);
                return null;
            });
        }

        public object Call(string method, params object[] args)
        {
            // The method is looked up by the runtime types of args, so no argument may be null.
            return typeof(frmMainControl).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(Form, args);
        }

        static object Member(object target, string name, Func<MemberInfo, object, object> use)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MemberInfo member = (MemberInfo)target.GetType().GetField(name, all) ?? target.GetType().GetProperty(name, all);
            return use(member, target);
        }

        /// <summary>Writes a message below the source folder and adds it to srcMboxFiles.</summary>
        public string AddMessage(string relativePath, string subject, bool withAttachment)
        {
            string path = Path.Combine(Source, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Mail.Eml(subject, withAttachment));
            Form.srcMboxFiles.Add(Win(path));
            return path;
        }

        /// <summary>
        /// Runs a worker method on its own thread, as Start does, and answers each message box that
        /// it shows until it ends.
        /// </summary>
        public void RunWorker(string method)
        {
            var worker = new Thread(() => Call(method));
            worker.Start();
            AnswerBoxesUntilDone(worker);
        }

        public static void AnswerBoxesUntilDone(Thread worker)
        {
            // Polls every 700 ms. Each time the worker is still running, one Return key press goes
            // out to close a box. After two minutes the assert fails the test.
            DateTime end = DateTime.Now.AddMinutes(2);
            while (!worker.Join(700))
            {
                Assert.True(DateTime.Now < end, "the run did not end");
                using (Process key = Process.Start(new ProcessStartInfo("xdotool", "key Return") { UseShellExecute = false }))
                    key.WaitForExit();
            }
        }

        public void Dispose()
        {
            Form.Dispose();
            // An IOException, for example from a file still held open, is ignored, so a folder
            // left behind does not fail the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Builds the test messages: an HTML body reading "Hello body of" plus the subject, and
    /// optionally the text attachment notes.txt with known contents. Tests search the converted
    /// output for each of these.
    /// </summary>
    public static class Mail
    {
        public const string Attachment = "notes.txt";
        public const string AttachmentText = "attachment contents 123";

        public static string Body(string subject) => "Hello body of " + subject;

        public static string Eml(string subject, bool withAttachment)
        {
            // Parts are split by the b1 boundary with CRLF line ends, and the closing --b1-- is
            // added last.
            string text = "From: Alice Smith <alice@example.com>\r\nTo: Bob Jones <bob@example.com>\r\n" +
                "Subject: " + subject + "\r\nDate: Tue, 05 Mar 2024 09:05:07 +0000\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n" +
                "--b1\r\nContent-Type: text/html; charset=utf-8\r\n\r\n<html><body><p>" + Body(subject) + "</p></body></html>\r\n";
            if (withAttachment)
                text += "--b1\r\nContent-Type: text/plain; name=\"" + Attachment + "\"\r\nContent-Disposition: attachment; filename=\"" +
                    Attachment + "\"\r\n\r\n" + AttachmentText + "\r\n";
            return text + "--b1--\r\n";
        }
    }
}
